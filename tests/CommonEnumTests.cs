/*
 * These tests check how common enums turn into text and how they line up with each other, then
 * round-trip the plug-in's own tables on a throwaway SQLite file.
 */
using System;
using System.IO;
using System.Linq;
using eLogoBanking.Common.DataAccess;
using eLogoBanking.Common.ExternalTables;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Utility;
using Xunit;

public class CommonEnumTests
{
    [Fact]
    public void DescriptionElseNameAndNotSentReloadsAsNonTransferable()
    {
        Assert.Equal("Success", EnumHelper.GetDescription(LogStatus.Success));
        Assert.Equal("Kasa İşlem Fişi", EnumHelper.GetDescription(TransactionVoucherType.SafeDeposit));
        // NotSent and NonTransferable share one int value, so a status saved as NotSent reads
        // back, with its description, as NonTransferable.
        Assert.Equal((int)DataStatus.NonTransferable, (int)TransactionStatus.NotSent);
        Assert.Equal((int)DataStatus.Saved, (int)TransactionStatus.Sent);
        Assert.Equal(EnumHelper.GetDescription(DataStatus.NonTransferable), EnumHelper.GetDescription((DataStatus)(int)TransactionStatus.NotSent));
        Assert.Equal("USD", Constant.NetsisCurrencyTypes[1]);
    }

    [Fact]
    public void PluginTablesRoundTripOnSqlite()
    {
        // A new GUID file name per run keeps runs apart, and the finally block deletes the file
        // even when an assertion fails.
        string file = Path.Combine(Path.GetTempPath(), "common-" + Guid.NewGuid().ToString("N") + ".db");
        try
        {
            var db = new DataAccessHelper(file);
            var vouchers = new VoucherTypeTable(db);
            vouchers.InsertTable("T1", (int)TransactionVoucherType.Virement, (int)DataStatus.Ready);
            // A second insert under key "T1" replaces the first: one row stays, the type reads 10
            // and the status reads NonTransferable.
            vouchers.InsertTable("T1", (int)TransactionVoucherType.PerDiem, (int)TransactionStatus.NotSent, true, 42, "x");
            Assert.Equal(10, vouchers.GetVoucherType("T1"));
            Assert.Equal((int)DataStatus.NonTransferable, vouchers.GetVoucherStatus("T1"));
            Assert.Equal(1L, db.ExecuteScalar("SELECT COUNT(*) FROM EHO_VOUCHER_TYPE"));
            // An unknown key gives a null type but a status of 0.
            Assert.Null(vouchers.GetVoucherType("nope"));
            Assert.Equal(0, vouchers.GetVoucherStatus("nope"));

            var settings = new EhoSettingsTable(db);
            settings.InsertUpdate(new EhoSettingsModel { SettingKey = "TransactionAsGroupComboIndex", SettingValue = "0" });
            settings.InsertUpdate(new EhoSettingsModel { SettingKey = "TransactionAsGroupComboIndex", SettingValue = "2" });
            // InsertUpdate updates the row for an existing key. A fresh table object reading "2"
            // as the only row shows that the value is stored in the file.
            var all = new EhoSettingsTable(db).SelectAll();
            Assert.Equal("2", all.Single().SettingValue);
        }
        finally
        {
            File.Delete(file);
        }
    }
}
