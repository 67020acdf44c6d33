using System.Collections.Generic;

namespace eLogoBanking.Common.Models
{
    /// <summary>The firm's settings held by the cloud service.</summary>
    public class FirmSettings
    {
        public CurrencySettings CurrencySettings { get; set; }
        public NotificationSettings NotificationSettings { get; set; }
        public List<TransactionSlipSetting> SlipSettings { get; set; }
    }

    /// <summary>Result of the settings query; ErrorMessage is set on failure.</summary>
    public class ComposedFirmSettings
    {
        public string ErrorMessage { get; set; }
        public FirmSettings FirmSettings { get; set; }
    }

    /// <summary>Where exchange rates come from: "MB" (TCMB), "ERP" or other.</summary>
    public class CurrencySettings
    {
        public string CurrencyGetOption { get; set; }
        public int CurrencyERPType { get; set; }
    }

    public class NotificationSettings
    {
        public bool IsEftPlasiyerCode { get; set; }
        public bool IsTransferFicheErpBankCodeUpdate { get; set; }
    }

    /// <summary>
    /// A slip rule: the codes to fill in for transactions of a voucher type (and an account;
    /// empty AccountIban = every account).
    /// </summary>
    public class TransactionSlipSetting
    {
        public string Id { get; set; }
        public int VoucherType { get; set; }
        public string AccountIban { get; set; } = "";
        public string Description { get; set; }
        public string ErpBankCode { get; set; }
        public string ErpCustomerCode { get; set; }
        public string AccountingCode { get; set; }
        public string AccountingReferenceCode { get; set; }
        public string CreditCardNo { get; set; }
        public string PlasiyerCode { get; set; }
        public string ProjectCode { get; set; }
        public string ReceiptSerialNo { get; set; }
        public string SafeDepositCard { get; set; }
        public bool IsCheckBillControlEnable { get; set; }
        public bool IsPlasiyerCodeFromCurrentAccount { get; set; }
    }

    /// <summary>A key/value row of the plug-in's settings table.</summary>
    public class EhoSettingsModel
    {
        public string SettingKey { get; set; }
        public string SettingValue { get; set; }
    }
}
