/*
 * Runs the account-summary form: loading firm settings and one account's bank transactions into a
 * grid, working out per-row exchange rates, and handling the grid's copy key and the lookup
 * buttons that fill ERP codes in a row. The load handler stores the firm settings in
 * `_firmSettings` and caches a block of exchange rates in `_exchanges`. `GetCurrencyValue` reads
 * both of these, and `GetCurrencyValuesFromRow` calls it for each rate it needs. The customer-code
 * and bank-code buttons write a code into the focused row and then rerun
 * `GetCurrencyValuesFromRow` to refresh the row's opposite-currency cells. When a service reports
 * "IdmError", the form calls `_refreshDashboard` and closes itself, so code after such a call
 * checks `IsDisposed`.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Services;
using eLogoBanking.Common.Utility;
using fenmeLia.Models;
using fenmeLia.Process;
using NAF.Plugin.UI;
using NetOpenX50;
using NetOpenX50.localization.cls;
using Newtonsoft.Json;
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Windows.Forms;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {
        private void AccountSummary_Load(object sender, EventArgs e)
        {
            try
            {
                // The loading screen is hidden on every exit path that keeps the form open,
                // including the catch. On the "IdmError" paths it is left to
                // `AccountSummary_FormClosed` to hide.
                ProcessHelper.LoadingScreen.ShowScreen();

                CultureInfo culture = CultureInfo.CreateSpecificCulture("tr-TR");
                // This only sets the default culture for threads started later. The culture of the
                // UI thread running this handler is not changed by this assignment.
                CultureInfo.DefaultThreadCurrentCulture = culture;

                // `.Result` blocks the UI thread until the service task finishes, which is why the
                // loading screen is shown first.
                ComposedFirmSettings serviceResult = FintechEhoCloudService.GetAllSettings().Result;
                if (serviceResult.ErrorMessage == "IdmError")
                {
                    _refreshDashboard();
                    this.Close();
                    return;
                }
   
                _firmSettings = serviceResult.FirmSettings;
                // The defaults keep the currency source well defined. Option "MB" makes
                // `GetCurrencyValue` use the exchange-rate service, and ERP type -1 is the same
                // fallback `GetCurrencyValue` applies when the settings are null.
                if (_firmSettings.CurrencySettings == null || string.IsNullOrEmpty(_firmSettings.CurrencySettings.CurrencyGetOption))
                    _firmSettings.CurrencySettings = new CurrencySettings { CurrencyGetOption = "MB", CurrencyERPType = -1 };

                ProcessHelper.FirmSettings = _firmSettings;

                dtStart.DateTime = Convert.ToDateTime(_bankAccountTransactionRequest.StartDate);
                dtEnd.DateTime = Convert.ToDateTime(_bankAccountTransactionRequest.EndDate);

                // The bank list holds each bank name once. The account list holds only the IBANs
                // of the current account's bank, and the two `Text` assignments below then select
                // the current bank and IBAN.
                bankSelectorComboBox.DataSource = _accountInformationList.Select(y => y.BankName).Distinct().ToList();
                accountSelectorComboBox.DataSource = _accountInformationList.Where(x => x.BankName == _accountInfo.BankName).Select(y => y.Iban).ToList();

                bankSelectorComboBox.Text = _accountInfo.BankName;
                accountSelectorComboBox.Text = _accountInfo.Iban;

                // These three calls run before any rate lookup, because `GetCurrencyValuesFromRow`
                // reads bank, customer and check/bill details through `ProcessHelper`.
                ProcessHelper.SetBnkHesSabits();
                ProcessHelper.SetCariSabits();
                ProcessHelper.SetCheckBills();

                // The request is limited to its own date range rather than all time before it is
                // sent.
                _bankAccountTransactionRequest.IsAllTime = false;

                BankTransactionComposedResponse composedResponse = FintechEhoCloudService.GetBankAccountTransactions(_bankAccountTransactionRequest).Result;
                if (composedResponse?.ErrorMessage == "IdmError")
                {
                    _refreshDashboard();
                    this.Close();
                    return;
                }
                _bankAccountTransactionResponse = composedResponse?.Transactions;
                // Rates are fetched once for the span from the earliest to the latest transaction
                // time. `GetCurrencyValue` searches `_exchanges` first and only calls the service
                // for a single day when no rate matches. An empty transaction list skips this
                // fetch but is still bound below.
                if (_bankAccountTransactionResponse != null && _bankAccountTransactionResponse.Count > 0)
                {
                    _exchanges = FintechEhoCloudService.GetExchanges(_bankAccountTransactionResponse.Min(p => p.Time), _bankAccountTransactionResponse.Max(p => p.Time));
                }

                // A null response, or a null composed response, shows a message and leaves the
                // form open with an empty grid.
                if (_bankAccountTransactionResponse == null)
                {
                    ProcessHelper.LoadingScreen.HideScreen();
                    InfoMessage.Show("İşleminizi gerçekleştiremiyoruz. Lütfen daha sonra tekrar deneyiniz. ");
                    return;
                }

                BindDataToTable(_bankAccountTransactionResponse);

                SetInitialDateValidation();

                ProcessHelper.LoadingScreen.HideScreen();
            }
            catch (Exception ex)
            {
                // Only the stack trace is logged, not the exception message.
                ProcessHelper.Log.Write(ex.StackTrace, eLogoBanking.Common.Models.Enums.LogStatus.Error, nameof(AccountSummary_Load));
                ProcessHelper.LoadingScreen.HideScreen();
                InfoMessage.Show("İşleminizi gerçekleştiremiyoruz. Lütfen bizimle iletişime geçiniz. ");
            }
        }

        private void AccountSummary_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Screen settings are saved before Dispose so the grid layout can still be read. A
            // form closed while it works (the session ended) takes its loading screen with it.
            SaveTransactionsScreenSettings();
            ProcessHelper.LoadingScreen.HideScreen();
            this.Dispose();
        }

        public void gridView1KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.C)
            {
                // Ctrl+C copies the text of the focused cell. `Clipboard.SetText` throws on a null
                // or empty string, so a single space is copied instead. Both branches mark the key
                // as handled, which stops the grid from running its own copy.
                string t = gridView.FocusedValue?.ToString();
                if (gridView.FocusedValue != null && !String.IsNullOrEmpty(t))
                {
                    Clipboard.SetText(t);
                    e.Handled = true;
                }
                else
                {
                    Clipboard.SetText(" ");
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Builds the rates for one row. The row's own currency comes from its currency name. The
        /// opposite currency comes from the first ERP code that is filled, checked in this order:
        /// safe deposit, bank, customer, check/bill, credit card. If none is filled,
        /// `OppositeCurrencyType` keeps the value `CurrencyKeys` starts with.
        /// </summary>
        public CurrencyKeys GetCurrencyValuesFromRow(NetsisAccountSummaryData netsisAccountSummaryData)
        {
            CurrencyKeys currencyKeys = new CurrencyKeys();

            // First() throws if the row's currency is not in NetsisCurrencyTypes; the same holds
            // for the opposite-currency lookup below.
            var currencyKeyNo = Constant.NetsisCurrencyTypes.Where(p => p.Value == netsisAccountSummaryData.Currency).First().Key;
            currencyKeys.CurrencyType = ProcessHelper.GetNetsisCurrencyNumber(currencyKeyNo);

            if (!string.IsNullOrEmpty(netsisAccountSummaryData.ErpSafeDepositCode))
            {
                currencyKeys.OppositeCurrencyType = ProcessHelper.GetSafeDepositCurrencyType(netsisAccountSummaryData.ErpSafeDepositCode);

            }
            else if (!string.IsNullOrEmpty(netsisAccountSummaryData.ErpBankCode))
            {
                BnkHesSabitDetail _sabit = ProcessHelper.GetBnkHesSabitDetailFromBankCode(netsisAccountSummaryData.ErpBankCode);
                currencyKeys.OppositeCurrencyType = _sabit.DovizTipi;

            }
            else if (!string.IsNullOrEmpty(netsisAccountSummaryData.ErpCustomerCode))
            {
                CariSabitDetail _sabit = ProcessHelper.GetCariSabitDetailByCariCode(netsisAccountSummaryData.ErpCustomerCode);

                // A customer account marked "E" with currency type 0 has no fixed currency. The
                // opposite currency then follows the row's currency, and
                // `OppositeCurrencyCanChange` lets it be edited.
                if (_sabit.DovizliMi == "E" && _sabit.DovizTipi == 0)
                {
                    currencyKeys.OppositeCurrencyCanChange = true;
                    currencyKeys.OppositeCurrencyType = currencyKeys.CurrencyType;
                }
                else
                    currencyKeys.OppositeCurrencyType = _sabit.DovizTipi;

            }
            else if (!string.IsNullOrEmpty(netsisAccountSummaryData.ErpCheckBillNo))
            {
                CheckBillModel _checkBill;
                // Only the first of the semicolon-separated numbers is looked up. For example,
                // "12;13" looks up "12".
                var checkBillNos = netsisAccountSummaryData.ErpCheckBillNo.Split(';');
                // Check transactions use the check types and every other voucher uses the bill
                // types. "A" picks the M variant and any other value picks the B variant.
                if (netsisAccountSummaryData.VoucherType == (int)TransactionVoucherType.CheckTransaction)
                {
                    if (netsisAccountSummaryData.DebitOrCredit == "A")
                        _checkBill = ProcessHelper.GetCheckBillFromTable(TCekSenType.csMCEK, checkBillNos[0]);
                    else
                        _checkBill = ProcessHelper.GetCheckBillFromTable(TCekSenType.csBCEK, checkBillNos[0]);
                }
                else
                {
                    if (netsisAccountSummaryData.DebitOrCredit == "A")
                        _checkBill = ProcessHelper.GetCheckBillFromTable(TCekSenType.csMSEN, checkBillNos[0]);
                    else
                        _checkBill = ProcessHelper.GetCheckBillFromTable(TCekSenType.csBSEN, checkBillNos[0]);
                }
                // A check/bill that is not found, or that has currency 0, leaves the opposite
                // currency unchanged.
                if (_checkBill != null)
                {
                    if (_checkBill.DOVTIP != 0)
                        currencyKeys.OppositeCurrencyType = _checkBill.DOVTIP;
                }
            }
            else if (!string.IsNullOrEmpty(netsisAccountSummaryData.ErpCreditCardNo))
            {
                currencyKeys.OppositeCurrencyType = ProcessHelper.GetCreditCardDovizTipi(netsisAccountSummaryData.ErpCreditCardNo);
            }
            int oppositeCurrSiraNo = ProcessHelper.GetCurrencyNumberFromNetsisNumber(currencyKeys.OppositeCurrencyType);
            // `First()` throws if the opposite currency number has no entry in
            // `NetsisCurrencyTypes`.
            currencyKeys.OppositeCurrencyName = Constant.NetsisCurrencyTypes.Where(p => p.Key == oppositeCurrSiraNo).First().Value;


            if (currencyKeys.CurrencyType != 0)
            {
                currencyKeys.CurrencyAmount = GetCurrencyValue(netsisAccountSummaryData.Date, currencyKeys.CurrencyType, out UserCurrencyResourceType currencyResourceType);
                currencyKeys.userCurrencyResourceType = currencyResourceType;
            }


            // The opposite rate is fetched only when the opposite currency is set, differs from
            // the row's currency, and the voucher is a virement or a remittal/EFT. When it is
            // fetched, its resource type overwrites the one from the row's currency. For example,
            // a USD row with a EUR customer on a virement gets both rates and ends up with the EUR
            // lookup's resource type.
            if (currencyKeys.OppositeCurrencyType != 0 && currencyKeys.CurrencyType != currencyKeys.OppositeCurrencyType)
            {
                if(netsisAccountSummaryData.VoucherType == (int)TransactionVoucherType.Virement || netsisAccountSummaryData.VoucherType == (int)TransactionVoucherType.RemittalOrEft)
                {
                    currencyKeys.OppositeCurrencyAmount = GetCurrencyValue(netsisAccountSummaryData.Date, currencyKeys.OppositeCurrencyType, out UserCurrencyResourceType oppositeCurrencyResourceType);
                    currencyKeys.userCurrencyResourceType = oppositeCurrencyResourceType;
                }
            }

            return currencyKeys;

        }


        /// <summary>
        /// Returns the rate of one currency on one day, rounded to 4 decimals, and reports where
        /// the rate came from through the out parameter. TL/TRY is always 1 with source ERP. Option
        /// "MB" reads the cached `_exchanges` and then the service. Option "ERP" asks the ERP. Any
        /// other option returns 0.
        /// </summary>
        public double GetCurrencyValue(DateTime _date, int dovizTipi, out UserCurrencyResourceType oppositeCurrencyResourceType)
        {
            string currencyApiType = !string.IsNullOrEmpty(_firmSettings.CurrencySettings?.CurrencyGetOption) ? _firmSettings.CurrencySettings?.CurrencyGetOption : "MB";
            int erpValueType = _firmSettings.CurrencySettings != null ? _firmSettings.CurrencySettings.CurrencyERPType : -1;

            int _netsisSiraNo = ProcessHelper.GetCurrencyNumberFromNetsisNumber(dovizTipi);
            string _currName = Constant.NetsisCurrencyTypes.Where(p => p.Key == _netsisSiraNo).First().Value;
            // The name check comes before the source choice, so the local currency never triggers
            // a lookup.
            if (_currName == "TL" || _currName == "TRY")
            {
                oppositeCurrencyResourceType = UserCurrencyResourceType.ERP;
                return 1;
            }


            if (currencyApiType == "MB")
            {
                oppositeCurrencyResourceType = UserCurrencyResourceType.TCMB;
                if (_exchanges != null && _exchanges.Count > 0)
                {
                    // A cached rate matches only on the same currency name and the same calendar
                    // day; the time of day is ignored. For example, a cached rate of 32.123456 is
                    // returned as 32.1235.
                    var _exchange = _exchanges.Where(p => p.Currency == _currName && Convert.ToDateTime(p.Date).Date == _date.Date).FirstOrDefault();
                    if (_exchange != null)
                        return Math.Round(Convert.ToDouble(_exchange.ExchangeRate), 4);
                }
                TcmbComposedExchangeRateResponse value = FintechEhoCloudService.GetExchangeRateFromTCMB(_currName, _date);
                // The form is closed and disposed here; each caller checks IsDisposed before it
                // writes the rate.
                if (value.ErrorMessage == "IdmError")
                {
                    _refreshDashboard();
                    this.Close();
                }
                return Math.Round(value.ExchangeRate, 4);
            }
            else if (currencyApiType == "ERP")
            {
                oppositeCurrencyResourceType = UserCurrencyResourceType.ERP;
                // The ERP returns the rate as a string, which is converted to a double here.
                // `erpValueType` is passed on to say which ERP rate to read.
                string _erpCurrValue = ProcessHelper.GetCurrencyValueFromERP(dovizTipi, _date, erpValueType);
                return Math.Round(Convert.ToDouble(_erpCurrValue), 4);
            }
            else
            {
                oppositeCurrencyResourceType = UserCurrencyResourceType.TCMB;
                return 0;
            }
        }


        #region Repository Item Button Edit Click Events


        /// <summary>
        /// Works only on remittal/EFT rows that have no ERP fiche number yet. Delete clears the
        /// customer code and the opposite-currency amount and name, and puts back the salesperson
        /// code from the row's slip settings. A lookup sets the customer code and recomputes the
        /// opposite currency.
        /// </summary>
        private void GetErpCustomerCodeRepoItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            NetsisAccountSummaryData _data = (NetsisAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
            int _voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));

            if (_voucherType != (int)TransactionVoucherType.RemittalOrEft)
                return;

            if (!string.IsNullOrEmpty(gridView.GetFocusedRowCellValue("ErpFicheNo")?.ToString()))
                return;

            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
            {
                gridView.SetFocusedRowCellValue("ErpCustomerCode", string.Empty);
                gridView.SetFocusedRowCellValue("PlasiyerCode", _data.TransactionSlipSettings?.PlasiyerCode);
                gridView.SetFocusedRowCellValue("OppositeCurrAmount", string.Empty);
                gridView.SetFocusedRowCellValue("OppositeCurr", string.Empty);

            }
            else
            {

                string erpCustomerCode = ProcessHelper.GetErpCustomerCodeFromLookUp();
                if (!string.IsNullOrEmpty(erpCustomerCode))
                {
                    gridView.SetFocusedRowCellValue("ErpCustomerCode", erpCustomerCode);
                    gridView.SetFocusedRowCellValue("CustomerCodeManual", true);
                    // The bank code is cleared so it does not win over the customer code:
                    // `GetCurrencyValuesFromRow` checks the bank code before the customer code.
                    gridView.SetFocusedRowCellValue("ErpBankCode", "");

                    bool _isEftPlasiyerCode = _firmSettings.NotificationSettings.IsEftPlasiyerCode;

                    // The code is cleared before the checks below. With the column visible and
                    // slip settings present, those settings decide between the customer's own code
                    // and a fixed code. Otherwise the firm's EFT setting can still take the code
                    // from the customer, and if it does not, the code stays empty.
                    gridView.SetFocusedRowCellValue("PlasiyerCode", string.Empty);

                    if (colPlasiyerCode.Visible && string.IsNullOrEmpty(gridView.GetFocusedRowCellValue("PlasiyerCode").ToString()) && _data.TransactionSlipSettings != null)
                    {
                        if (_data.TransactionSlipSettings.IsPlasiyerCodeFromCurrentAccount)
                        {
                            gridView.SetFocusedRowCellValue("PlasiyerCode", ProcessHelper.GetPlasiyerCodeFromCurrentAccount(erpCustomerCode));
                        }
                        else
                        {
                            gridView.SetFocusedRowCellValue("PlasiyerCode", _data.TransactionSlipSettings.PlasiyerCode);
                        }
                    }
                    else if (_isEftPlasiyerCode)
                    {
                        gridView.SetFocusedRowCellValue("PlasiyerCode", ProcessHelper.GetPlasiyerCodeFromCurrentAccount(erpCustomerCode));
                    }
                    else
                    {
                        gridView.SetFocusedRowCellValue("PlasiyerCode", "");
                    }
                    var _kurBilgileri = GetCurrencyValuesFromRow(_data);
                    // The rate lookup may have closed and disposed the form after an "IdmError",
                    // so no cell is written in that case.
                    if (IsDisposed) return;
                    gridView.SetFocusedRowCellValue("OppositeCurrType", _kurBilgileri.OppositeCurrencyType);
                    gridView.SetFocusedRowCellValue("OppositeCurr", _kurBilgileri.OppositeCurrencyName);
                    gridView.SetFocusedRowCellValue("OppositeCurrAmount", _kurBilgileri.OppositeCurrencyAmount);
                    gridView.SetFocusedRowCellValue("OppositeCurrencyCanChange", _kurBilgileri.OppositeCurrencyCanChange);

                    
                }
                // The editor is closed whether or not the lookup returned a code, so the button
                // editor does not stay open on the cell.
                gridView.CloseEditor();

            }

        }

        /// <summary>
        /// Rows that already have an ERP fiche number, voucher type 8 and per-diem rows are left
        /// alone. Bank, check, bill and credit-card slip rows accept Delete but not a lookup. Other
        /// rows get a lookup filtered by the row's `NetHesCode` and voucher type.
        /// </summary>
        private void GetErpBankCodeRepoItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            NetsisAccountSummaryData data = (NetsisAccountSummaryData)gridView.GetFocusedRow();
            int ficheType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));

            if (!string.IsNullOrEmpty(gridView.GetFocusedRowCellValue("ErpFicheNo")?.ToString()) || ficheType == 8 || ficheType == (int)TransactionVoucherType.PerDiem)
                return;

            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
                gridView.SetFocusedRowCellValue("ErpBankCode", string.Empty);

            else if (ficheType == (int)TransactionVoucherType.BankTransaction || ficheType == (int)TransactionVoucherType.CheckTransaction || ficheType == (int)TransactionVoucherType.BillTransaction || ficheType == (int)TransactionVoucherType.CreditCardSlip)
                return;

            else
            {
                string erpBankCode = ProcessHelper.GetErpBankCodeFromLookUp(data.NetHesCode, ficheType);
                if (!string.IsNullOrEmpty(erpBankCode))
                {
                    gridView.SetFocusedRowCellValue("ErpBankCode", erpBankCode);
                    gridView.SetFocusedRowCellValue("BankCodeManual", true);
                    // The customer code is cleared so the bank code alone decides the opposite
                    // currency. The row is then read again for the rate lookup.
                    gridView.SetFocusedRowCellValue("ErpCustomerCode", "");

                    NetsisAccountSummaryData _data = (NetsisAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
                    var _kurBilgileri = GetCurrencyValuesFromRow(_data);
                    if (IsDisposed) return;
                    gridView.SetFocusedRowCellValue("OppositeCurrType", _kurBilgileri.OppositeCurrencyType);
                    gridView.SetFocusedRowCellValue("OppositeCurr", _kurBilgileri.OppositeCurrencyName);
                    gridView.SetFocusedRowCellValue("OppositeCurrAmount", _kurBilgileri.OppositeCurrencyAmount);
                    gridView.SetFocusedRowCellValue("OppositeCurrencyCanChange", _kurBilgileri.OppositeCurrencyCanChange);
                }
                gridView.CloseEditor();
            }
        }
        /// <summary>
        /// Check and bill rows get no project code. For other rows, Delete clears the code and a
        /// lookup sets it only when the lookup returns a non-empty code.
        /// </summary>
        private void GetProjectCodeRepoItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            int _voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));

            if (_voucherType == (int)TransactionVoucherType.CheckTransaction || _voucherType == (int)TransactionVoucherType.BillTransaction)
                return;

            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
            {
                gridView.SetFocusedRowCellValue("ProjectCode", string.Empty);

            }
            else
            {
                string erpProjectCode = ProcessHelper.GetProjectCodeFromLookUp();
                if (!string.IsNullOrEmpty(erpProjectCode))
                {
                    gridView.SetFocusedRowCellValue("ProjectCode", erpProjectCode);
                }
                gridView.CloseEditor();
            }
        }
        /// <summary>
        /// The same rules as the project-code button apply to `MuhRefCode`: check and bill rows are
        /// skipped, and an empty lookup result leaves the cell as it was.
        /// </summary>
        private void GetMuhRefCodeRepoItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            int _voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));

            if (_voucherType == (int)TransactionVoucherType.CheckTransaction || _voucherType == (int)TransactionVoucherType.BillTransaction)
                return;

            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
            {
                gridView.SetFocusedRowCellValue("MuhRefCode", string.Empty);

            }
            else
            {
                string erpMuhRefCode = ProcessHelper.GetMuhRefCodeFromLookUp();
                if (!string.IsNullOrEmpty(erpMuhRefCode))
                {
                    gridView.SetFocusedRowCellValue("MuhRefCode", erpMuhRefCode);
                }
                gridView.CloseEditor();
            }
        }
        /// <summary>
        /// Per-diem rows are skipped along with check and bill rows. A salesperson code set here
        /// replaces any code that was filled in automatically by the customer-code button.
        /// </summary>
        private void GetPlasiyerCodeRepoItemButtonEdit_ButtonClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            int _voucherType = Convert.ToInt32(gridView.GetFocusedRowCellValue("VoucherType"));

            if (_voucherType == (int)TransactionVoucherType.CheckTransaction || _voucherType == (int)TransactionVoucherType.BillTransaction || _voucherType == (int)TransactionVoucherType.PerDiem)
                return;

            if (e.Button.Kind == DevExpress.XtraEditors.Controls.ButtonPredefines.Delete)
            {
                gridView.SetFocusedRowCellValue("PlasiyerCode", string.Empty);

            }
            else
            {
                string plasiyerCode = ProcessHelper.GetPlasiyerCodeFromLookUp();
                if (!string.IsNullOrEmpty(plasiyerCode))
                {
                    gridView.SetFocusedRowCellValue("PlasiyerCode", plasiyerCode);
                }
                gridView.CloseEditor();
            }
        }
        #endregion
    }
}
