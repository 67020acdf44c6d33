/*
 * Builds the account summary grid from bank transaction responses, one row per transaction. Each
 * transaction's voucher type and ERP fiche number decide how its codes are found. A saved
 * transaction reads them back from the stored ERP records for its voucher type. An unsaved one
 * starts from the slip settings matched by its rule id, fills gaps with IBAN and description
 * matching, and then clears fields the voucher type does not use. Unsaved rows also take default
 * currency values, and every row gets a status and missing-field text. The rows are then filtered,
 * sorted and bound, and the user's grid filter, saved at the start, is put back.
 */
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Models.Enums;
using eLogoBanking.Common.Models.Netsis;
using eLogoBanking.Common.Utility;
using fenmeLia.Models;
using fenmeLia.Process;
using fenmeLia.UI;
using NAF.Busines.Model.Request;
using NAF.Localization;
using NAF.Plugin.Core;
using NAF.Plugin.Core.BLO;
using NAF.Plugin.UI;
using NetOpenX50;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {
        /// <summary>
        /// Rebuilds the grid's data source. If the form is disposed while a row's default currency
        /// is being resolved, the method returns at once, and the grid keeps its previous data.
        /// </summary>
        private void BindDataToTable(List<BankAccountTransactionResponse> bankAccountTransactionResponse)
        {
            // Rows are collected here and bound only once, after the loop.
            List<NetsisAccountSummaryData> list = new List<NetsisAccountSummaryData>();
            // The active filter string is saved before the column filters are cleared, so that it
            // can be put back on the new data source at the end.
            string filter = gridView.ActiveFilterString;
            // Shared by both branches of the loop, so only the first per diem row, saved or not,
            // forces the grid to initialise.
            var existsAccountingCode = false;
            gridView.ClearColumnsFilter();
            // The rate column is shown only when at least one transaction's currency is neither
            // "TL" nor "TRY". A list of TRY and USD rows shows it; an all-TRY list hides it.
            if(bankAccountTransactionResponse != null && bankAccountTransactionResponse.Where(p => p.CurrencyCode != "TL" && p.CurrencyCode != "TRY").Count() > 0)
                gridView.Columns["CurrencyRate"].Visible = true;
            else
                gridView.Columns["CurrencyRate"].Visible = false;
            // Hidden on every rebind. It is shown again only when a per diem row is built.
            gridView.Columns["BankAccountingCode"].Visible = false;
            foreach (BankAccountTransactionResponse item in bankAccountTransactionResponse)
            {
                // Matched from the account's own IBAN, number and currency. Its NetHesCode and
                // NetBankCode feed the bank-code matching for unsaved remittal, virement and safe
                // deposit rows, and are copied onto the row.
                NetHesModel matchedNetHesCodeByIbanOrAccountNo = ProcessHelper.GetMatchedNetHesCodeByIbanOrAccountNo(item.AccountIban, item.AccountNumber, item.AccountCurrency);
                // An empty fiche number marks a transaction that is not yet saved to the ERP. It
                // selects the branch below and the default-currency step after the row is built.
                string erpFicheNo = ProcessHelper.GetFicheNoByUniqueId(item.Id, item.TransactionVoucherType, item.TransactionOldVoucherType, item.Type, item.Time);
                // Unsaved rows use the transaction's current voucher type. Saved rows use the type
                // stored for this Id in VoucherTypeTable, or TransactionOldVoucherType when that
                // table returns null.
                int voucherType = string.IsNullOrWhiteSpace(erpFicheNo) ? (int)item.TransactionVoucherType : (ProcessHelper.VoucherTypeTable.GetVoucherType(item.Id) ?? (int)item.TransactionOldVoucherType);
                // Fetched with the resolved voucher type. In the unsaved branch it is replaced
                // whenever slip settings match.
                string description = ProcessHelper.GetDescriptionByUniqueId(item.Id, (TransactionVoucherType)voucherType, item.Type, item.Time);
                // The stored status for the same Id. It is later passed to the status text and
                // kept on the row.
                bool nonTransferable = ProcessHelper.VoucherTypeTable.GetVoucherStatus(item.Id) == (int)DataStatus.NonTransferable;
                // Each branch fills only the fields its voucher type uses. The rest reach the row
                // as empty strings, 0 or null.
                string erpBankCode = string.Empty;
                string erpCustomerCode = string.Empty;
                string plasiyerCode = string.Empty;
                string checkBillNo = string.Empty;
                string muhRefCode = string.Empty;
                string projectCode = string.Empty;
                string accountingCode = string.Empty;
                string dekontSerialNo = string.Empty;
                string dekontNo = string.Empty;
                string creditCardNo = string.Empty;
                string safeDepositCard = string.Empty;
                int oppositeCurrType = 0;
                string oppositeCurr = "";
                double? oppositeCurrAmount = null;
                double? currencyRate = null;
                string bankAccountingCode = string.Empty;
                // Null when SlipSettings is null or no entry's Id equals the transaction's RuleId.
                // It drives the unsaved branch and is stored on the row.
                var transactionSlipSettings = _firmSettings.SlipSettings?.FirstOrDefault(f => f.Id == item.RuleId);
                if (!string.IsNullOrWhiteSpace(erpFicheNo))
                {
                    // Remittal/EFT and virement rows read the saved BankLogTra record by fiche
                    // number. KarsiHesKod becomes the bank code for IslemTipi 1 or 2 and the
                    // customer code for 0; any other value leaves both empty.
                    if(voucherType == (int)TransactionVoucherType.RemittalOrEft || voucherType == (int)TransactionVoucherType.Virement)
                    {
                        BankLogTraDetail bankLogTraDetail = ProcessHelper.GetBankaLogTra(erpFicheNo);
                        if (bankLogTraDetail.IslemTipi == 1 || bankLogTraDetail.IslemTipi == 2)
                        {
                            erpBankCode = bankLogTraDetail.KarsiHesKod;
                        }
                        if (bankLogTraDetail.IslemTipi == 0)
                        {
                            erpCustomerCode = bankLogTraDetail.KarsiHesKod;
                        }
                        plasiyerCode = bankLogTraDetail.PlasiyerKodu;
                        muhRefCode = bankLogTraDetail.MuhRefKod;
                        projectCode = bankLogTraDetail.ProjeKodu;
                        dekontNo = bankLogTraDetail.DekontNo;
                        oppositeCurrType = bankLogTraDetail.KARSIDOVIZTIPI;
                        // The Netsis currency number is converted and then looked up in
                        // NetsisCurrencyTypes to get the opposite currency's name.
                        var netsisCurr = ProcessHelper.GetCurrencyNumberFromNetsisNumber(bankLogTraDetail.KARSIDOVIZTIPI);
                        oppositeCurr = Constant.NetsisCurrencyTypes.First(p => p.Key == netsisCurr).Value;
                        if (oppositeCurrType != 0)
                        {
                            // Tutar divided by KARSIDOVIZTUTAR, rounded to 4 places. For example,
                            // 3400 / 100 gives 34.0. The value reaches the row only when the row's
                            // currency differs from the opposite currency name.
                            oppositeCurrAmount = Math.Round(bankLogTraDetail.Tutar / bankLogTraDetail.KARSIDOVIZTUTAR, 4);
                        }

                        if(bankLogTraDetail.DovizTipi != 0)
                        {
                            // For example, a Tutar of 1000 with a DOVIZTUTAR of 50 gives a rate of
                            // 20.
                            currencyRate = Math.Round(bankLogTraDetail.Tutar / bankLogTraDetail.DOVIZTUTAR, 4);
                        }
                    }
                    if (voucherType == (int)TransactionVoucherType.BankTransaction || voucherType == (int)TransactionVoucherType.CreditCardSlip)
                    {
                        // Bank transaction and credit card slip rows read the saved DekoTra lines.
                        // The bank code comes from the first line with CM "B", the accounting code
                        // from the first with CM "M", and the other fields from the first line of
                        // the list. An empty list leaves them all null.
                        var dekoTraList = ProcessHelper.GetDekoTra(erpFicheNo);
                        erpBankCode = dekoTraList.FirstOrDefault(w => w.CM == "B")?.Kod;
                        accountingCode = dekoTraList.FirstOrDefault(w => w.CM == "M")?.Kod;
                        projectCode = dekoTraList.FirstOrDefault()?.ProjeKodu;
                        plasiyerCode = dekoTraList.FirstOrDefault()?.PlasiyerKodu;
                        muhRefCode = dekoTraList.FirstOrDefault()?.MuhRefKodu;
                        dekontNo = dekoTraList.FirstOrDefault()?.FisNo.ToString();
                        if (voucherType == (int)TransactionVoucherType.CreditCardSlip)
                        {
                            // When the acknowledgement text holds a space, only its first word is
                            // used to look up the card's currency type. For example, "1234 X"
                            // looks up "1234".
                            creditCardNo = ProcessHelper.GetCreditCardAck(erpFicheNo, item.Id);
                            var creditCardNoArr = creditCardNo.Split(' ');
                            oppositeCurrType = ProcessHelper.GetCreditCardDovizTipi(creditCardNoArr.Length > 1 ? creditCardNoArr[0] : creditCardNo);
                            var oppositeCurrSiraNo = ProcessHelper.GetCurrencyNumberFromNetsisNumber(oppositeCurrType);
                            oppositeCurr = Constant.NetsisCurrencyTypes.First(p => p.Key == oppositeCurrSiraNo).Value;
                            // The rate is the first DekoTra line's TUTAR over DOVTUT, and is set
                            // only when that line's DOVTIP is non-zero.
                            if ((dekoTraList.FirstOrDefault()?.DOVTIP ?? 0) != 0)
                            {
                                currencyRate = Math.Round(dekoTraList.FirstOrDefault().TUTAR / dekoTraList.FirstOrDefault().DOVTUT, 4);
                            }
                        }
                    }
                    if (voucherType == (int)TransactionVoucherType.CheckTransaction || voucherType == (int)TransactionVoucherType.BillTransaction)
                    {
                        // A cheque gives 1 for Credit/Alacak and 2 otherwise; a bill gives 3 or
                        // 4. Odd values read the transfer account and debtor customer codes, even
                        // values the bank code and ScVerilenK.
                        int checkBillType = 1;
                        if (voucherType == (int)TransactionVoucherType.CheckTransaction)
                        {
                            checkBillType = (item.Type == "Credit" || item.Type == "Alacak") ? 1 : 2;
                        }
                        if(voucherType == (int)TransactionVoucherType.BillTransaction)
                        {
                            checkBillType = (item.Type == "Credit" || item.Type == "Alacak") ? 3 : 4;
                        }
                        // Each field below joins the distinct values of all matching records with
                        // ";". Bank codes "B1", "B1" give "B1"; "B1", "B2" give "B1;B2". No
                        // records give empty strings.
                        var checkBillInformations = ProcessHelper.GetCheckBillDekontFromTable(item.Id, checkBillType);
                        checkBillNo = string.Join(";", checkBillInformations.Select(s => s.CheckBillNo).Distinct().ToList());
                        if(checkBillType == 1 || checkBillType == 3)
                        {
                            erpBankCode = string.Join(";", checkBillInformations.Select(s => s.VirmanHesapKodu).Distinct().ToList());
                        }
                        else
                        {
                            erpBankCode = string.Join(";", checkBillInformations.Select(s => s.BankaKodu).Distinct().ToList());
                        }
                        if (checkBillType == 1 || checkBillType == 3)
                        {
                            erpCustomerCode = string.Join(";", checkBillInformations.Select(s => s.BorcCariKodu).Distinct().ToList());
                        }
                        else
                        {
                            erpCustomerCode = string.Join(";", checkBillInformations.Select(s => s.ScVerilenK).Distinct().ToList());
                        }
                        plasiyerCode = string.Join(";", checkBillInformations.Select(s => s.PlasiyerCode).Distinct().ToList());
                        projectCode = string.Join(";", checkBillInformations.Select(s => s.ProjectCode).Distinct().ToList());
                        muhRefCode = string.Join(";", checkBillInformations.Select(s => s.MuhRefCode).Distinct().ToList());
                        // The opposite currency is the transaction's own currency, with TRY shown
                        // as TL. A rate is computed from the first record's DEKTUTAR over
                        // DEKDOVTUT only for currencies other than TRY and TL.
                        oppositeCurr = item.CurrencyCode == "TRY" ? "TL" : item.CurrencyCode;
                        if(item.CurrencyCode != "TRY" && item.CurrencyCode != "TL")
                            currencyRate = Math.Round(checkBillInformations.FirstOrDefault().DEKTUTAR / checkBillInformations.FirstOrDefault().DEKDOVTUT, 4);
                    }
                    if (voucherType == (int)TransactionVoucherType.SafeDeposit)
                    {
                        // The saved safe deposit record supplies the card (KSMAS_KOD) and bank
                        // code (KOD). The opposite currency comes from that card's currency type.
                        KasaFisModel kasaFisModel = ProcessHelper.GetSavedSafeDepositColumnsById(item.Id);
                        safeDepositCard = kasaFisModel.KSMAS_KOD;
                        erpBankCode = kasaFisModel.KOD;
                        plasiyerCode = kasaFisModel.PLASIYER_KODU;
                        projectCode = kasaFisModel.PROJE_KODU;
                        muhRefCode = kasaFisModel.REFKOD;
                        if (kasaFisModel.DOVIZTIPI != 0)
                        {
                            currencyRate = Math.Round(kasaFisModel.TUTAR / kasaFisModel.DOVIZTUTAR, 4);
                        }
                        oppositeCurrType = ProcessHelper.GetSafeDepositCurrencyType(safeDepositCard);
                        var oppositeCurrSiraNo = ProcessHelper.GetCurrencyNumberFromNetsisNumber(oppositeCurrType);
                        oppositeCurr = Constant.NetsisCurrencyTypes.First(p => p.Key == oppositeCurrSiraNo).Value;
                    }
                    if(voucherType == (int)TransactionVoucherType.PerDiem)
                    {
                        // The saved per diem record is looked up by Id, type and time.
                        PerDiemModel perDiemModel = ProcessHelper.GetSavedPerDiemColumnsById(item.Id, item.Type, item.Time);
                        accountingCode = perDiemModel.AccountingCode;
                        bankAccountingCode = perDiemModel.BankAccountingCode;
                        projectCode = perDiemModel.ProjectCode;
                        muhRefCode = perDiemModel.RefCode;
                        if (perDiemModel.CurrencyType != 0)
                        {
                            currencyRate = Math.Round(perDiemModel.Total / perDiemModel.CurrencyTotal, 4);
                        }
                        // existsAccountingCode limits this to the first per diem row.
                        // ForceInitialize makes the grid finish initialising before the column is
                        // shown.
                        if (!existsAccountingCode)
                        {
                            grdAccountSummary.ForceInitialize();
                            colBankAccountingCode.Visible = true;
                        }
                        existsAccountingCode = true;
                    }
                }
                else
                {
                    // In the unsaved branch, the slip settings fill every field first. The steps
                    // after this only fill blanks by matching, or clear fields that the voucher
                    // type does not use.
                    if(transactionSlipSettings != null)
                    {
                        // The description from the lookup above is overwritten by the settings
                        // description, or by an empty string when that is null.
                        description = transactionSlipSettings?.Description ?? string.Empty;
                        erpBankCode = transactionSlipSettings.ErpBankCode;
                        erpCustomerCode = transactionSlipSettings.ErpCustomerCode;
                        if (transactionSlipSettings.IsPlasiyerCodeFromCurrentAccount)
                        {
                            // The settings customer code, when set, is used as the linked account.
                            // Otherwise a customer is matched from the opposite IBAN, account
                            // number and description. The settings PlasiyerCode is used only if
                            // this lookup gives nothing.
                            var linkedAccount = !string.IsNullOrEmpty(erpCustomerCode) ? erpCustomerCode : ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(item.OppositeIban, item.OppositeAccountNumber, item.Description, (TransactionVoucherType)voucherType);
                            plasiyerCode = ProcessHelper.GetPlasiyerCodeFromCurrentAccount(linkedAccount);
                        }
                        if (string.IsNullOrEmpty(plasiyerCode))
                        {
                            plasiyerCode = transactionSlipSettings.PlasiyerCode;
                        }
                        muhRefCode = transactionSlipSettings.AccountingReferenceCode;
                        projectCode = transactionSlipSettings.ProjectCode;
                        dekontSerialNo = transactionSlipSettings.ReceiptSerialNo;
                        accountingCode = transactionSlipSettings.AccountingCode;
                        creditCardNo = transactionSlipSettings.CreditCardNo;
                        safeDepositCard = transactionSlipSettings.SafeDepositCard;
                    }
                    if (voucherType == (int)TransactionVoucherType.RemittalOrEft || voucherType == (int)TransactionVoucherType.Virement)
                    {
                        // Matching runs only when the settings gave no bank code.
                        erpBankCode = !string.IsNullOrEmpty(erpBankCode) ? erpBankCode : ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(item.OppositeIban, item.OppositeAccountNumber, item.CurrencyCode, item.Description, (TransactionVoucherType)voucherType, matchedNetHesCodeByIbanOrAccountNo.NetHesCode, matchedNetHesCodeByIbanOrAccountNo.NetBankCode);
                    }
                    if (voucherType == (int)TransactionVoucherType.RemittalOrEft)
                    {
                        // Only remittal/EFT rows match a customer code, and only when the settings
                        // gave none.
                        erpCustomerCode = !string.IsNullOrEmpty(erpCustomerCode) ? erpCustomerCode : ProcessHelper.GetMatchedCustomerCodeByIbanOrAccountNo(item.OppositeIban, item.OppositeAccountNumber, item.Description, TransactionVoucherType.RemittalOrEft);
                    }
                    // A remittal/EFT row keeps either a bank code or a customer code, never both. A
                    // customer code from the slip settings wins, then a bank code from the
                    // settings. With no settings at all, the bank code is dropped and the matched
                    // customer code stays.
                    if (voucherType == (int)TransactionVoucherType.RemittalOrEft && !string.IsNullOrEmpty(erpBankCode) && !string.IsNullOrEmpty(erpCustomerCode))
                    {
                        // For example, settings with ErpBankCode "102" and no customer code, plus
                        // a matched customer "C1", keep "102" and clear "C1". Settings with
                        // neither code match no branch here, and the bank-code rule further down
                        // clears the customer code.
                        if (transactionSlipSettings?.ErpCustomerCode != null && !string.IsNullOrEmpty(transactionSlipSettings.ErpCustomerCode))
                        {
                            erpBankCode = string.Empty;
                        }
                        else if (transactionSlipSettings?.ErpBankCode != null && !string.IsNullOrEmpty(transactionSlipSettings.ErpBankCode))
                        {
                            erpCustomerCode = string.Empty;
                        }
                        else if (transactionSlipSettings == null)
                        {
                            erpBankCode = string.Empty;
                        }
                    }
                    if (voucherType == (int)TransactionVoucherType.CheckTransaction || voucherType == (int)TransactionVoucherType.BillTransaction)
                    {
                        // Same split as checkBillType above: the customer's paper for Credit/Alacak,
                        // our own otherwise.
                        TCekSenType cekSenType = TCekSenType.csMCEK;
                        // The default csMCEK is replaced in both cases, since only cheque and bill
                        // rows get here.
                        if (voucherType == (int)TransactionVoucherType.CheckTransaction)
                        {
                            cekSenType = (item.Type == "Credit" || item.Type == "Alacak") ? TCekSenType.csMCEK : TCekSenType.csBCEK;
                        }
                        if (voucherType == (int)TransactionVoucherType.BillTransaction)
                        {
                            cekSenType = (item.Type == "Credit" || item.Type == "Alacak") ? TCekSenType.csMSEN : TCekSenType.csBSEN;
                        }
                        // TRY and YTL account currencies are both compared as TL.
                        string accountCurrency = (item.AccountCurrency == "TRY" || item.AccountCurrency == "YTL") ? "TL" : item.AccountCurrency;
                        List<CheckBillModel> checkBills = new List<CheckBillModel>();
                        // Papers are found by the cheque or note number when there is one,
                        // otherwise by the description. With neither, the list stays empty.
                        if (!string.IsNullOrEmpty(item.ChequePnoteNumber))
                        {
                            checkBills = ProcessHelper.GetCheckBills(cekSenType, item.ChequePnoteNumber, "");
                        }
                        else if (!string.IsNullOrEmpty(item.Description))
                        {
                            checkBills = ProcessHelper.GetErpChecksByDescription(item.Description, cekSenType);
                        }
                        // If any found paper has both Currency and DovCinsi different from the
                        // account currency, the whole match is discarded.
                        if (checkBills.Exists(a => a.Currency != accountCurrency && a.DovCinsi != accountCurrency))
                        {
                            checkBills = null;
                        }
                        if (checkBills != null && checkBills.Count > 0)
                        {
                            if (transactionSlipSettings?.IsCheckBillControlEnable ?? false)
                            {
                                // Only when the settings enable the check: the papers' total
                                // (Amount when the paper's currency equals the account currency,
                                // otherwise DovTutar) must equal the absolute transaction amount.
                                // Papers of 500 and 250 against -750 pass; 500 and 200 discard the
                                // match.
                                if (checkBills.Sum(a => (decimal)(accountCurrency == a.Currency ? a.Amount : a.DovTutar)) != (decimal)Math.Abs(item.Amount))
                                {
                                    checkBills = null;
                                }
                            }
                        }
                        if (checkBills != null && checkBills.Count > 0)
                        {
                            // The paper numbers always come from the matched papers. The project,
                            // plasiyer and accounting reference codes from the papers fill only
                            // what the settings left empty.
                            checkBillNo = string.Join(";", checkBills.Select(s => s.CheckBillNo).Distinct().ToList());
                            projectCode = !string.IsNullOrEmpty(projectCode) ? projectCode : string.Join(";", checkBills.Select(s => s.ProjectCode).Distinct().ToList());
                            plasiyerCode = !string.IsNullOrEmpty(plasiyerCode) ? plasiyerCode : string.Join(";", checkBills.Select(s => s.PlasiyerCode).Distinct().ToList());
                            muhRefCode = !string.IsNullOrEmpty(muhRefCode) ? muhRefCode : string.Join(";", checkBills.Select(s => s.MuhRefCode).Distinct().ToList());
                        }
                    }
                    if (voucherType == (int)TransactionVoucherType.SafeDeposit)
                    {
                        // A safe deposit bank code is matched from the account's own IBAN, number
                        // and currency, not from the opposite party.
                        erpBankCode = !string.IsNullOrEmpty(erpBankCode) ? erpBankCode : ProcessHelper.GetMatchedBankCodeByIbanOrAccountNo(item.AccountIban, item.AccountNumber, item.AccountCurrency, item.Description, TransactionVoucherType.SafeDeposit, matchedNetHesCodeByIbanOrAccountNo.NetHesCode, matchedNetHesCodeByIbanOrAccountNo.NetBankCode);
                    }
                    else
                    {
                        // A safe deposit card taken from the settings is kept only for safe deposit rows.
                        safeDepositCard = string.Empty;
                    }
                    if (voucherType != (int)TransactionVoucherType.BillTransaction && voucherType != (int)TransactionVoucherType.CheckTransaction && voucherType != (int)TransactionVoucherType.SafeDeposit && voucherType != (int)TransactionVoucherType.PerDiem)
                    {
                        // The bank's document number is cut to its first 15 characters; a
                        // 20-character number keeps 15, and null stays null. The row's
                        // BankDekontNo keeps the full number.
                        dekontNo = item.DocumetNumber?.Length > 15 ? item.DocumetNumber.Substring(0, 15) : item.DocumetNumber;
                    }
                    // For safe deposit, remittal/EFT and virement rows, a bank code takes precedence
                    // over a customer code, so any customer code still present is cleared here.
                    if (!string.IsNullOrEmpty(erpBankCode) && (voucherType == (int)TransactionVoucherType.SafeDeposit || voucherType == (int)TransactionVoucherType.RemittalOrEft || voucherType == (int)TransactionVoucherType.Virement))
                    {
                        // For example, a remittal row with no customer or bank code in its
                        // settings, where both codes were matched, ends here with the bank code
                        // only.
                        erpCustomerCode = string.Empty;
                    }
                    if (voucherType == (int)TransactionVoucherType.PerDiem)
                    {
                        // Per diem rows match the bank accounting code from the account's own
                        // IBAN. The accounting code is matched from the opposite party only when
                        // the settings gave none. Every other type gets an empty bank accounting
                        // code.
                        bankAccountingCode = ProcessHelper.GetMatchedAccountingCode(item.AccountIban, item.AccountNumber, item.AccountCurrency);
                        accountingCode = !string.IsNullOrEmpty(accountingCode) ? accountingCode : ProcessHelper.GetMatchedAccountingCode(item.OppositeIban, item.OppositeAccountNumber, item.AccountCurrency);
                        if (!existsAccountingCode)
                        {
                            grdAccountSummary.ForceInitialize();
                            colBankAccountingCode.Visible = true;
                        }
                        existsAccountingCode = true;
                    }
                    else
                    {
                        bankAccountingCode = string.Empty;
                    }
                    if (!string.IsNullOrEmpty(erpCustomerCode) && voucherType == (int)TransactionVoucherType.RemittalOrEft) 
                    { 
                        erpBankCode = string.Empty;
                    }
                    // Settings values are dropped when the voucher type does not use them: a card
                    // number only for credit card slips, an accounting code only for per diem,
                    // bank transaction and credit card slips.
                    if (!string.IsNullOrEmpty(creditCardNo) && voucherType != (int)TransactionVoucherType.CreditCardSlip)
                    {
                        creditCardNo = string.Empty;
                    }
                    if (!string.IsNullOrEmpty(accountingCode) && voucherType != (int)TransactionVoucherType.PerDiem && voucherType != (int)TransactionVoucherType.BankTransaction && voucherType != (int)TransactionVoucherType.CreditCardSlip) 
                    { 
                        accountingCode = string.Empty; 
                    }
                }

                // TransactionType fills both TransactionCode and ProcessType, and a TRY currency
                // is shown as TL.
                NetsisAccountSummaryData row = new NetsisAccountSummaryData
                {
                    DebtorIban = item.AccountIban,
                    UniqueId = item.Id,
                    Date = item.Time,
                    Type = item.Type,
                    Description = item.Description,
                    TransactionCode = item.TransactionType,
                    ProcessType = item.TransactionType,
                    Currency = item.CurrencyCode == "TRY" ? "TL" : item.CurrencyCode,
                    CurrencyRate = currencyRate,
                    Amount = item.Amount,
                    ErpFicheNo = erpFicheNo,
                    VoucherType = voucherType,
                    ReceiverBankBranchCode = ProcessHelper.GetReceiverBankBranchCode(item.OppositeBankCode, item.OppositeBranchCode),
                    ReceiverAccountIban = ProcessHelper.GetReceiverAccountIban(item.OppositeIban, item.OppositeAccountNumber),
                    ReceiverAccountNo = item.OppositeAccountNumber,
                    ReceiverIban = item.OppositeIban,
                    ReceiverBankCode = item.OppositeBankCode,
                    ReceiverBranchCode = item.OppositeBranchCode,
                    ErpBankCode = erpBankCode,
                    ErpCustomerCode = erpCustomerCode,
                    PlasiyerCode = plasiyerCode,
                    ProjectCode = projectCode,
                    ErpCreditCardNo = creditCardNo,
                    MuhRefCode = muhRefCode,
                    AccountingCode = accountingCode,
                    DekontSeriNo = dekontSerialNo,
                    ErpCheckBillNo = checkBillNo,
                    GeneralExplanation = description,
                    DekontNo = dekontNo,
                    ErpSafeDepositCode = safeDepositCard,
                    Balance = item.NetBalance,
                    BankDekontNo = item.DocumetNumber,
                    IsNonTransferable = nonTransferable,
                    AccountBankName = item.AccountBankName,
                    AccountIban = item.AccountIban,
                    AccountBankCode = item.AccountBankCode,
                    AccountBankId = item.IntegrationDefinitionId,
                    AccountCurrency = item.AccountCurrency,
                    AccountId = item.AccountId,
                    AccountNumber = item.AccountNumber,
                    NetHesCode = matchedNetHesCodeByIbanOrAccountNo.NetHesCode,
                    NetBankCode = matchedNetHesCodeByIbanOrAccountNo.NetBankCode,
                    OppositeCurrType = oppositeCurrType,
                    OppositeCurr = oppositeCurr,
                    BankAccountingCode = bankAccountingCode,
                    OppositeCurrencyCanChange = false,
                    TransactionSlipSettings = transactionSlipSettings,
                    OppositeIdOrTaxNumber = item.OppositeIdOrTaxNumber
                };
                // The opposite amount is dropped when the row currency equals the opposite
                // currency name. For example, "USD" on both sides gives null.
                row.OppositeCurrAmount = row.Currency != row.OppositeCurr ? oppositeCurrAmount : null;

                if (erpFicheNo == "")
                {
                    // Unsaved rows take their opposite currency type, name, rate and can-change
                    // flag from the default values. The opposite amount is replaced only when the
                    // default type is non-zero.
                    var defaultCurrency = GetCurrencyValuesFromRow(row);
                    // A form disposed during the call above ends the method here, so the partly
                    // built list is never bound.
                    if (IsDisposed) return;
                    row.OppositeCurrType = defaultCurrency.OppositeCurrencyType;
                    row.OppositeCurr = defaultCurrency.OppositeCurrencyName;
                    row.CurrencyRate = defaultCurrency.CurrencyAmount;
                    row.OppositeCurrencyCanChange = defaultCurrency.OppositeCurrencyCanChange;
                    if (defaultCurrency.OppositeCurrencyType != 0)
                    {
                        row.OppositeCurrAmount = defaultCurrency.OppositeCurrencyAmount;
                    }
                }

                string missingField = "";
                // Saved rows get the Saved description. Unsaved rows get a status from the
                // resolved codes, which also reports the missing field through the out parameter.
                row.Status = !string.IsNullOrEmpty(erpFicheNo) ? EnumHelper.GetDescription(DataStatus.Saved) : GetSummaryStatusText(voucherType, erpBankCode, erpCustomerCode, checkBillNo,
                    accountingCode, creditCardNo, safeDepositCard, projectCode, plasiyerCode, muhRefCode, out missingField, nonTransferable, row, bankAccountingCode);
                row.MissingField = missingField;

                list.Add(row);
            }
            // When chcShowErpRecords is checked, only rows without an ERP fiche number are kept.
            if(chcShowErpRecords.Checked) list = list.Where(p => string.IsNullOrEmpty(p.ErpFicheNo)).ToList();
            // Newest date first; rows with the same date are ordered by UniqueId, ascending.
            grdAccountSummary.DataSource = list.OrderByDescending(x => x.Date).ThenBy(t => t.UniqueId).ToList();
            // The saved filter is restored only when there are rows; an empty list leaves the
            // filters cleared.
            if(list.Count > 0) gridView.ActiveFilterString = filter;
            // Runs only after the new data source and filter are in place.
            SelectRegistrableData();
        }
    }
}
