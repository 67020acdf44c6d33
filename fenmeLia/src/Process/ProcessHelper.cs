using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using eLogoBanking.Common;
using eLogoBanking.Common.DataAccess;
using eLogoBanking.Common.ExternalTables;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Models.Netsis;
using eLogoBanking.Common.Services;
using eLogoBanking.Common.Utility;
using fenmeLia.Models;
using fenmeLia.Settings;
using fenmeLia.UI;
using NetOpenX50;

namespace fenmeLia.Process
{
    /// <summary>
    /// The plug-in's logic between the form and the ERP database: reading the ERP's records,
    /// matching bank transactions to them, lookups, currencies and rates, and the vouchers
    /// (ProcessHelper.Vouchers.cs).
    /// </summary>
    public static partial class ProcessHelper
    {
        private static readonly DataAccessHelper Db;
        private static Dictionary<string, BnkHesSabitDetail> _bnkHesSabits;
        private static Dictionary<string, CariSabitDetail> _cariSabits;
        private static List<KeyValuePair<TCekSenType, CheckBillModel>> _checkBills;

        public static AppSettings AppSettings { get; set; }
        public static Log Log { get; set; }
        public static LoadingScreen LoadingScreen { get; set; }
        public static FirmSettings FirmSettings { get; set; }
        public static EhoSettingsTable EhoSettingsTable { get; set; }
        public static VoucherTypeTable VoucherTypeTable { get; set; }

        static ProcessHelper()
        {
            AppSettings = AppSettings.Load();
            Log = new Log(AppSettings.LogLevel);
            FintechEhoCloudService.BaseUrl = AppSettings.CloudUrl;
            Db = new DataAccessHelper(AppSettings.ErpDatabase);
            EhoSettingsTable = new EhoSettingsTable(Db);
            VoucherTypeTable = new VoucherTypeTable(Db);
            LoadingScreen = new LoadingScreen();
        }

        #region Switches

        public static bool IsOpenProjectApp()
        {
            return IsParameterOn("PROJE");
        }

        public static bool IsOpenMuhRefApp()
        {
            return IsParameterOn("MUHREF");
        }

        public static bool IsOpenPlasiyerApp()
        {
            return IsParameterOn("PLASIYER");
        }

        private static bool IsParameterOn(string name)
        {
            return Str(Db.ExecuteScalar("SELECT DEGER FROM PARAMETRE WHERE ADI = @Name", new { Name = name })) == "E";
        }

        #endregion

        #region Caches of bank accounts, customers and cheques/bills

        public static void SetBnkHesSabits()
        {
            _bnkHesSabits = Db.GetDataTable("SELECT NETHESKODU, DOVIZTIPI FROM BNKHESSABIT").Rows.Cast<DataRow>()
                .ToDictionary(r => Str(r["NETHESKODU"]), r => new BnkHesSabitDetail { DovizTipi = Int(r["DOVIZTIPI"]) });
        }

        public static void SetCariSabits()
        {
            _cariSabits = Db.GetDataTable("SELECT CARI_KOD, DOVIZLIMI, DOVIZTIPI FROM CARISABIT").Rows.Cast<DataRow>()
                .ToDictionary(r => Str(r["CARI_KOD"]), r => new CariSabitDetail { DovizliMi = Str(r["DOVIZLIMI"]), DovizTipi = Int(r["DOVIZTIPI"]) });
        }

        public static void SetCheckBills()
        {
            _checkBills = Db.GetDataTable("SELECT * FROM CEKSEN").Rows.Cast<DataRow>()
                .Select(r => new KeyValuePair<TCekSenType, CheckBillModel>((TCekSenType)Int(r["TIP"]), ToCheckBill(r))).ToList();
        }

        /// <summary>The bank account card's details; an empty object when the code is unknown.</summary>
        public static BnkHesSabitDetail GetBnkHesSabitDetailFromBankCode(string bankCode)
        {
            if (_bnkHesSabits == null)
                SetBnkHesSabits();
            return bankCode != null && _bnkHesSabits.TryGetValue(bankCode, out var detail) ? detail : new BnkHesSabitDetail();
        }

        /// <summary>The customer's details; an empty object when the code is unknown.</summary>
        public static CariSabitDetail GetCariSabitDetailByCariCode(string customerCode)
        {
            if (_cariSabits == null)
                SetCariSabits();
            return customerCode != null && _cariSabits.TryGetValue(customerCode, out var detail) ? detail : new CariSabitDetail { DovizliMi = "" };
        }

        /// <summary>The paper of that type and number; null when there is none.</summary>
        public static CheckBillModel GetCheckBillFromTable(TCekSenType cekSenType, string checkBillNo)
        {
            if (_checkBills == null)
                SetCheckBills();
            return _checkBills.Where(p => p.Key == cekSenType && p.Value.CheckBillNo == checkBillNo).Select(p => p.Value).FirstOrDefault();
        }

        #endregion

        #region Currencies

        /// <summary>Plug-in currency number (Constant.NetsisCurrencyTypes) → ERP number (DOVIZ.SIRA); 0 when unknown.</summary>
        public static int GetNetsisCurrencyNumber(int currencyNumber)
        {
            string name;
            if (!Constant.NetsisCurrencyTypes.TryGetValue(currencyNumber, out name))
                return 0;
            return Math.Max(ErpCurrencyNumber(name), 0);
        }

        /// <summary>ERP currency number (DOVIZ.SIRA) → plug-in number; 0 when unknown.</summary>
        public static int GetCurrencyNumberFromNetsisNumber(int netsisNumber)
        {
            string name = NormalizeCurrency(Str(Db.ExecuteScalar("SELECT ISIM FROM DOVIZ WHERE SIRA = @Sira", new { Sira = netsisNumber })));
            return Constant.NetsisCurrencyTypes.FirstOrDefault(p => p.Value == name).Key;
        }

        public static int GetSafeDepositCurrencyType(string safeDepositCode)
        {
            return Int(Db.ExecuteScalar("SELECT DOVIZTIPI FROM KASA WHERE KSMAS_KOD = @Code", new { Code = safeDepositCode }));
        }

        public static int GetCreditCardDovizTipi(string creditCardNo)
        {
            return Int(Db.ExecuteScalar("SELECT DOVIZTIPI FROM KREDIKARTI WHERE KARTNO = @Card", new { Card = creditCardNo }));
        }

        /// <summary>
        /// The ERP's rate of that currency (ERP number) on that day and rate kind (-1 = the first
        /// kind), as text in the current culture; "0" when there is none.
        /// </summary>
        public static string GetCurrencyValueFromERP(int dovizTipi, DateTime date, int erpValueType)
        {
            if (dovizTipi == 0)
                return 1.ToString();
            object rate = Db.ExecuteScalar("SELECT KUR FROM DOVIZKUR WHERE SIRA = @Sira AND TARIH = @Date AND (@Kind = -1 OR KURTIPI = @Kind) ORDER BY KURTIPI LIMIT 1",
                new { Sira = dovizTipi, Date = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), Kind = erpValueType });
            return rate == null ? "0" : Dbl(rate).ToString(CultureInfo.CurrentCulture);
        }

        /// <summary>ERP number of a currency code ("TRY"/"YTL"/"" are TL); -1 when unknown.</summary>
        private static int ErpCurrencyNumber(string currency)
        {
            object sira = Db.ExecuteScalar("SELECT SIRA FROM DOVIZ WHERE ISIM = @Name", new { Name = NormalizeCurrency(currency) });
            return sira == null ? -1 : Int(sira);
        }

        private static string NormalizeCurrency(string currency)
        {
            return string.IsNullOrEmpty(currency) || currency == "TRY" || currency == "YTL" ? "TL" : currency;
        }

        #endregion

        #region Matching

        /// <summary>The own bank account of a statement account; an empty model when none matches.</summary>
        public static NetHesModel GetMatchedNetHesCodeByIbanOrAccountNo(string iban, string accountNo, string currency)
        {
            DataRow row = MatchRow(BankRows(currency, null), iban, accountNo, null, false);
            return row == null
                ? new NetHesModel { NetHesCode = "", NetBankCode = "" }
                : new NetHesModel { NetHesCode = Str(row["NETHESKODU"]), NetBankCode = Str(row["BANKAKODU"]) };
        }

        public static bool ControlIban(string iban, string currency)
        {
            return MatchRow(BankRows(currency, null), iban, null, null, false) != null;
        }

        public static bool ControlAccountNo(string accountNo, string currency)
        {
            return MatchRow(BankRows(currency, null), null, accountNo, null, false) != null;
        }

        /// <summary>
        /// A bank account card other than the row's own account (for type 7 the own account is
        /// allowed): by IBAN, then account number, then an IBAN/account number in the description.
        /// </summary>
        public static string GetMatchedBankCodeByIbanOrAccountNo(string iban, string accountNo, string currency, string description,
            TransactionVoucherType voucherType, string netHesCode, string netBankCode)
        {
            string excluded = voucherType == TransactionVoucherType.SafeDeposit ? null : netHesCode;
            DataRow row = MatchRow(BankRows(currency, excluded), iban, accountNo, description, false);
            return row == null ? "" : Str(row["NETHESKODU"]);
        }

        /// <summary>A customer by IBAN, then account number, then an IBAN/account number/tax number in the description.</summary>
        public static string GetMatchedCustomerCodeByIbanOrAccountNo(string iban, string accountNo, string description, TransactionVoucherType voucherType)
        {
            DataRow row = MatchRow(Db.GetDataTable("SELECT CARI_KOD, IBAN, HESAPNO, VERGI_NO FROM CARISABIT ORDER BY CARI_KOD"), iban, accountNo, description, true);
            return row == null ? "" : Str(row["CARI_KOD"]);
        }

        /// <summary>The accounting code (MUHKODU) of the bank account matched by IBAN or account number.</summary>
        public static string GetMatchedAccountingCode(string iban, string accountNo, string currency)
        {
            DataRow row = MatchRow(BankRows(currency, null), iban, accountNo, null, false);
            return row == null ? "" : Str(row["MUHKODU"]);
        }

        /// <summary>The own bank account code of a statement IBAN.</summary>
        public static string GetErpFromBnkDebt(string debtorIban)
        {
            DataRow row = MatchRow(BankRows(null, null), debtorIban, null, null, false);
            return row == null ? "" : Str(row["NETHESKODU"]);
        }

        public static string GetPlasiyerCodeFromCurrentAccount(string customerCode)
        {
            return Str(Db.ExecuteScalar("SELECT PLASIYER_KODU FROM CARISABIT WHERE CARI_KOD = @Code", new { Code = customerCode }));
        }

        public static bool IsSpecialAccount(string customerCode)
        {
            return Str(Db.ExecuteScalar("SELECT OZEL FROM CARISABIT WHERE CARI_KOD = @Code", new { Code = customerCode })) == "E";
        }

        /// <summary>The first slip rule of that voucher type for every account or for the row's account; null when none.</summary>
        public static TransactionSlipSetting GetRuleSettings(List<TransactionSlipSetting> slipSettings, NetsisAccountSummaryData row, TransactionVoucherType slipType)
        {
            return slipSettings?.FirstOrDefault(s => s != null && s.VoucherType == (int)slipType
                && (string.IsNullOrEmpty(s.AccountIban) || NormalizeIban(s.AccountIban) == NormalizeIban(row?.AccountIban)));
        }

        /// <summary>"bank/branch" of the opposite account (the parts that are given).</summary>
        public static string GetReceiverBankBranchCode(string bankCode, string branchCode)
        {
            return string.Join("/", new[] { bankCode, branchCode }.Where(p => !string.IsNullOrEmpty(p)));
        }

        /// <summary>The opposite IBAN, else its account number.</summary>
        public static string GetReceiverAccountIban(string iban, string accountNo)
        {
            return !string.IsNullOrEmpty(iban) ? iban : accountNo ?? "";
        }

        /// <summary>Bank account cards whose currency agrees with the given one (any when none is given), without the excluded code.</summary>
        private static DataTable BankRows(string currency, string excludedCode)
        {
            int erpCurrency = string.IsNullOrEmpty(currency) ? -2 : ErpCurrencyNumber(currency);
            return Db.GetDataTable("SELECT NETHESKODU, BANKAKODU, IBAN, HESAPNO, MUHKODU FROM BNKHESSABIT " +
                "WHERE (@Currency = -2 OR DOVIZTIPI = @Currency) AND NETHESKODU <> @Excluded ORDER BY NETHESKODU",
                new { Currency = erpCurrency, Excluded = excludedCode ?? "" });
        }

        /// <summary>
        /// The first row whose IBAN equals iban, else whose HESAPNO equals accountNo, else whose
        /// IBAN, HESAPNO (or VERGI_NO when taxNumbers) appears in the description.
        /// </summary>
        private static DataRow MatchRow(DataTable table, string iban, string accountNo, string description, bool taxNumbers)
        {
            var rows = table.Rows.Cast<DataRow>().ToList();
            string normalizedIban = NormalizeIban(iban);
            string trimmedAccountNo = (accountNo ?? "").Trim();
            DataRow match = null;
            if (normalizedIban != "")
                match = rows.FirstOrDefault(r => NormalizeIban(Str(r["IBAN"])) == normalizedIban);
            if (match == null && trimmedAccountNo != "")
                match = rows.FirstOrDefault(r => Str(r["HESAPNO"]).Trim() == trimmedAccountNo);
            string text = NormalizeIban(description);
            if (match == null && text != "")
            {
                var columns = taxNumbers ? new[] { "IBAN", "HESAPNO", "VERGI_NO" } : new[] { "IBAN", "HESAPNO" };
                foreach (string column in columns)
                {
                    match = match ?? rows.FirstOrDefault(r => NormalizeIban(Str(r[column])).Length >= 5 && text.Contains(NormalizeIban(Str(r[column]))));
                }
            }
            return match;
        }

        private static string NormalizeIban(string value)
        {
            return (value ?? "").Replace(" ", "").ToUpperInvariant();
        }

        #endregion

        #region Cheques and bills

        /// <summary>Open papers of that type and number (every open one when the number is empty), of the customer when one is given.</summary>
        public static List<CheckBillModel> GetCheckBills(TCekSenType cekSenType, string checkBillNo, string customerCode)
        {
            return Db.GetDataTable("SELECT * FROM CEKSEN WHERE KAPALI = 0 AND TIP = @Type AND (@No = '' OR NO = @No) " +
                "AND (@Customer = '' OR CARI_KOD = @Customer) ORDER BY NO",
                new { Type = (int)cekSenType, No = checkBillNo ?? "", Customer = customerCode ?? "" }).Rows.Cast<DataRow>().Select(ToCheckBill).ToList();
        }

        /// <summary>Open papers of that type whose number appears in the description.</summary>
        public static List<CheckBillModel> GetErpChecksByDescription(string description, TCekSenType cekSenType)
        {
            string text = (description ?? "").ToUpperInvariant();
            return GetCheckBills(cekSenType, "", "").Where(c => text != "" && text.Contains(c.CheckBillNo.ToUpperInvariant())).ToList();
        }

        private static CheckBillModel ToCheckBill(DataRow r)
        {
            return new CheckBillModel
            {
                CheckBillNo = Str(r["NO"]),
                Amount = Dbl(r["TUTAR"]),
                Currency = Str(r["PARA"]),
                DovCinsi = Str(r["DOVCINSI"]),
                DovTutar = Dbl(r["DOVTUT"]),
                DOVTIP = Int(r["DOVTIP"]),
                PlasiyerCode = Str(r["PLASIYER_KODU"]),
                ProjectCode = Str(r["PROJE_KODU"]),
                MuhRefCode = Str(r["MUHREF_KODU"]),
                BankaKodu = "",
                BorcCariKodu = Str(r["CARI_KOD"]),
                ScVerilenK = "",
                VirmanHesapKodu = ""
            };
        }

        #endregion

        #region Card updates and the host's slip screen

        /// <summary>Writes the row's receiver IBAN, account number and bank/branch onto the chosen customer card.</summary>
        public static void UpdateCustomerCard(NetsisAccountSummaryData row)
        {
            UpdateCard("CARISABIT", "CARI_KOD", row.ErpCustomerCode, row);
            _cariSabits = null;
        }

        /// <summary>Writes the row's receiver IBAN, account number and bank/branch onto the chosen bank account card.</summary>
        public static void UpdateBankCard(NetsisAccountSummaryData row)
        {
            if (row.ErpBankCode != row.NetHesCode)
                UpdateCard("BNKHESSABIT", "NETHESKODU", row.ErpBankCode, row);
            _bnkHesSabits = null;
        }

        private static void UpdateCard(string table, string keyColumn, string code, NetsisAccountSummaryData row)
        {
            try
            {
                if (string.IsNullOrEmpty(code))
                    return;
                // Only the given values are written; the table and key names are constants.
                Db.ExecuteNonQuery("UPDATE " + table + " SET IBAN = COALESCE(NULLIF(@Iban, ''), IBAN), HESAPNO = COALESCE(NULLIF(@AccountNo, ''), HESAPNO), " +
                    "BANKAKODU = COALESCE(NULLIF(@BankCode, ''), BANKAKODU), SUBEKODU = COALESCE(NULLIF(@BranchCode, ''), SUBEKODU) WHERE " + keyColumn + " = @Code",
                    new { Iban = row.ReceiverIban ?? "", AccountNo = row.ReceiverAccountNo ?? "", BankCode = row.ReceiverBankCode ?? "", BranchCode = row.ReceiverBranchCode ?? "", Code = code });
            }
            catch (Exception ex)
            {
                Log.Write(ex.Message, LogStatus.Error, "UpdateCard");
            }
        }

        /// <summary>Opens the host's screen of the row's saved voucher (to change it when change is true).</summary>
        public static void OpenErpSlip(NetsisAccountSummaryData row, bool change = false)
        {
            NAF.Plugin.UI.HostApplication.OpenSlip(EnumHelper.GetDescription((TransactionVoucherType)row.VoucherType), row.ErpFicheNo, change);
        }

        #endregion

        #region Value helpers

        private static string Str(object value)
        {
            return value == null || value == DBNull.Value ? "" : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        private static int Int(object value)
        {
            return value == null || value == DBNull.Value ? 0 : Convert.ToInt32(value, CultureInfo.InvariantCulture);
        }

        private static double Dbl(object value)
        {
            return value == null || value == DBNull.Value ? 0 : Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        #endregion
    }
}
