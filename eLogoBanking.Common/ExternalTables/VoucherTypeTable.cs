using System;
using eLogoBanking.Common.DataAccess;

namespace eLogoBanking.Common.ExternalTables
{
    /// <summary>Per bank transaction id: its voucher type and status (table EHO_VOUCHER_TYPE).</summary>
    public class VoucherTypeTable
    {
        private readonly DataAccessHelper _db;

        public VoucherTypeTable(DataAccessHelper db)
        {
            _db = db;
            _db.ExecuteNonQuery("CREATE TABLE IF NOT EXISTS EHO_VOUCHER_TYPE (UNIQUE_ID TEXT PRIMARY KEY, VOUCHER_TYPE INT, " +
                "STATUS INT, CHANGED INT, FICHE_NO INT, DESCRIPTION TEXT)");
        }

        /// <summary>Inserts the row, or replaces the row with the same id.</summary>
        public void InsertTable(string uniqueId, int voucherType, int status, bool changed = false, int ficheNo = 0, string description = "")
        {
            _db.ExecuteNonQuery("INSERT OR REPLACE INTO EHO_VOUCHER_TYPE (UNIQUE_ID, VOUCHER_TYPE, STATUS, CHANGED, FICHE_NO, DESCRIPTION) " +
                "VALUES (@Id, @VoucherType, @Status, @Changed, @FicheNo, @Description)",
                new { Id = uniqueId, VoucherType = voucherType, Status = status, Changed = changed ? 1 : 0, FicheNo = ficheNo, Description = description });
        }

        /// <summary>The stored voucher type; null when the id is unknown.</summary>
        public int? GetVoucherType(string uniqueId)
        {
            object value = _db.ExecuteScalar("SELECT VOUCHER_TYPE FROM EHO_VOUCHER_TYPE WHERE UNIQUE_ID = @Id", new { Id = uniqueId });
            return value == null ? (int?)null : Convert.ToInt32(value);
        }

        /// <summary>The stored status; 0 when the id is unknown.</summary>
        public int GetVoucherStatus(string uniqueId)
        {
            object value = _db.ExecuteScalar("SELECT STATUS FROM EHO_VOUCHER_TYPE WHERE UNIQUE_ID = @Id", new { Id = uniqueId });
            return value == null ? 0 : Convert.ToInt32(value);
        }
    }
}
