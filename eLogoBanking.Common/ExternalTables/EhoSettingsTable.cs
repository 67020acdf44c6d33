/*
 * Keeps the plug-in's key/value settings in EHO_SETTINGS through DataAccessHelper, creating the
 * table in the constructor so that later reads and writes find it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using eLogoBanking.Common.DataAccess;
using eLogoBanking.Common.Models;

namespace eLogoBanking.Common.ExternalTables
{
    /// <summary>The plug-in's key/value settings (table EHO_SETTINGS).</summary>
    public class EhoSettingsTable
    {
        private readonly DataAccessHelper _db;

        public EhoSettingsTable(DataAccessHelper db)
        {
            _db = db;
            // IF NOT EXISTS lets the table be constructed repeatedly. SETTING_KEY as primary key
            // is what lets InsertUpdate replace a row by key.
            _db.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS EHO_SETTINGS (SETTING_KEY TEXT PRIMARY KEY, SETTING_VALUE TEXT)");
        }

        public List<EhoSettingsModel> SelectAll()
        {
            var result = new List<EhoSettingsModel>();
            foreach (DataRow row in _db.GetDataTable("SELECT SETTING_KEY, SETTING_VALUE FROM EHO_SETTINGS ORDER BY SETTING_KEY").Rows)
            {
                result.Add(new EhoSettingsModel
                {
                    SettingKey = Convert.ToString(row["SETTING_KEY"]),
                    SettingValue = row["SETTING_VALUE"] == DBNull.Value ? null : Convert.ToString(row["SETTING_VALUE"])
                });
            }
            return result;
        }

        /// <summary>Inserts the setting, or updates its value when the key exists.</summary>
        public void InsertUpdate(EhoSettingsModel model)
        {
            // INSERT OR REPLACE removes any row with the same key before inserting, so saving key
            // A twice leaves one row holding the last value.
            _db.ExecuteNonQuery("INSERT OR REPLACE INTO EHO_SETTINGS (SETTING_KEY, SETTING_VALUE) VALUES (@Key, @Value)",
                new { Key = model.SettingKey, Value = model.SettingValue });
        }
    }
}
