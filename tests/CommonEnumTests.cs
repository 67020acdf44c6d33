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
    [Theory]
    [InlineData(typeof(TransactionVoucherType), "Remittal", "RemittalOrEft", "Havale/EFT Fişi")]
    [InlineData(typeof(TransactionVoucherType), "Eft", "Virement", "Virman Fişi")]
    [InlineData(typeof(TransactionVoucherType), "Dekont", "BankTransaction", "Banka İşlem Fişi")]
    [InlineData(typeof(TransactionVoucherType), "FaturaOdemesi", "BillTransaction", "Senet Tahsil/Ödeme Fişi")]
    [InlineData(typeof(TransactionVoucherType), "PosDekontu", "BankPos", "Kasa İşlem Fişi")]
    [InlineData(typeof(TransactionVoucherType), "PerDiem", "DayWages", "Yevmiye Fişi")]
    [InlineData(typeof(DataStatus), "Complete", "Ready", "Kaydedilebilir")]
    [InlineData(typeof(DataStatus), "Kaydedilebilir", "Ready", "Kaydedilebilir")]
    [InlineData(typeof(DataStatus), "Incomplete", "Missing", "Eksik Bilgi")]
    [InlineData(typeof(DataStatus), "Aktarildi", "Done", "Aktarıldı")]
    [InlineData(typeof(DataStatus), "Registered", "Delete", "Aktarılmayacak")]
    [InlineData(typeof(DataStatus), "Aktarilamaz", "Delete", "Aktarılmayacak")]
    public void AliasesShareTheFirstMembersValueAndDescription(Type enumType, string alias, string first, string text)
    {
        var aliasValue = (Enum)Enum.Parse(enumType, alias);
        Assert.Equal(Enum.Parse(enumType, first), aliasValue);
        Assert.Equal(text, EnumHelper.GetDescription(aliasValue));
    }

    [Fact]
    public void ValueWithoutDescriptionGivesItsNameAndNotSentReloadsAsNonTransferable()
    {
        Assert.Equal("Success", EnumHelper.GetDescription(LogStatus.Success));
        Assert.Equal((int)DataStatus.NonTransferable, (int)TransactionStatus.isNotSent);
        Assert.Equal((int)DataStatus.Done, (int)TransactionStatus.Sent);
        Assert.Equal(EnumHelper.GetDescription(DataStatus.Delete), EnumHelper.GetDescription((DataStatus)(int)TransactionStatus.isNotSent));
        Assert.Equal("USD", Constant.NetsisCurrencyTypes[1]);
    }

    [Fact]
    public void PluginTablesRoundTripOnSqlite()
    {
        string file = Path.Combine(Path.GetTempPath(), "common-" + Guid.NewGuid().ToString("N") + ".db");
        try
        {
            var db = new DataAccessHelper(file);
            var vouchers = new VoucherTypeTable(db);
            vouchers.InsertTable("T1", (int)TransactionVoucherType.Virement, (int)DataStatus.Ready);
            vouchers.InsertTable("T1", (int)TransactionVoucherType.DayWages, (int)TransactionStatus.isNotSent, true, 42, "x");
            Assert.Equal(10, vouchers.GetVoucherType("T1"));
            Assert.Equal((int)DataStatus.NonTransferable, vouchers.GetVoucherStatus("T1"));
            Assert.Equal(1L, db.ExecuteScalar("SELECT COUNT(*) FROM EHO_VOUCHER_TYPE"));
            Assert.Null(vouchers.GetVoucherType("nope"));
            Assert.Equal(0, vouchers.GetVoucherStatus("nope"));

            var settings = new EhoSettingsTable(db);
            settings.InsertUpdate(new EhoSettingsModel { SettingKey = "TransactionAsGroupComboIndex", SettingValue = "0" });
            settings.InsertUpdate(new EhoSettingsModel { SettingKey = "TransactionAsGroupComboIndex", SettingValue = "2" });
            var all = new EhoSettingsTable(db).SelectAll();
            Assert.Equal("2", all.Single().SettingValue);
        }
        finally
        {
            File.Delete(file);
        }
    }
}
