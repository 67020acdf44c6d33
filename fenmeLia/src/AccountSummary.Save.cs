/*
 * Turns the account-statement rows a user selected in the grid into vouchers. The save click keeps
 * only Ready rows and, when grouping is on, builds one voucher per group of certain voucher types
 * before passing every other row to FisOlustur one at a time. Every row goes through BeforeSave,
 * which returns an error text or an empty string, then a ProcessHelper voucher call, then
 * AfterSave on success, which records the result and writes it back to the grid. The fields
 * specialAccountsForClose and dialogVirmanNo are shared across these calls and read once the whole
 * batch is done. Two context-menu handlers open the voucher of the focused row.
 */
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using eLogoBanking.Common.Models;
using eLogoBanking.Common.Utility;
using fenmeLia.LogoApp;
using eLogoBanking.Common.Models.Enums;
using fenmeLia.Models;
using fenmeLia.Process;
using NAF.Plugin.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Models = fenmeLia.Models;
using System.Linq;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {
        /// <summary>
        /// Stops early when no row is selected or the user does not answer Yes. transactionSuccess
        /// counts saved rows rather than vouchers, adding the grouped rows and the count that
        /// FisOlustur returns, and that total decides which closing message is shown.
        /// </summary>
        private void SaveButton_Click(object sender, EventArgs e)
        {
            if (gridView.SelectedRowsCount == 0)
                return;

            DialogResult result = fenmeLia.InfoMessage.Show("Sadece Kaydedilebilir durumdaki kayıtlar için işlem yapılacaktır. Onaylıyor musunuz?", MessageBoxButtons.YesNo);
            if (result != DialogResult.Yes)
                return;

            // Reset on every save click. AfterSave adds to this list, and the matching forms open
            // only after the whole batch has finished. A declined repeat prompt of an earlier
            // click must not hide this click's failure message.
            specialAccountsForClose = new List<string>();
            dialogVirmanNo = false;

            var transactionSuccess = 0;
            var selectedRowIndexes = gridView.GetSelectedRows();
            var selectedRows = new List<NetsisAccountSummaryData>();
            foreach (var i in selectedRowIndexes)
            {
                // The index from GetSelectedRows is the grid row handle, and it is stored on the
                // row so later writes reach this grid row.
                var data = (NetsisAccountSummaryData)gridView.GetRow(i);
                // Only rows whose status text equals the description of Ready are
                // processed. Every other selected row is skipped silently.
                if (data.Status == EnumHelper.GetDescription(DataStatus.Ready))
                {
                    data.SelectedIndex = i;
                    selectedRows.Add(data);
                }
            }

            if (selectedRows.Count == 0)
            {
                fenmeLia.InfoMessage.Show("Kaydedilebilir kayıt bulunamadı, işlemleri kontrol ediniz.");
                return;
            }

            // Index 0 turns grouping on. Bank transaction rows, per diem rows and credit card rows on
            // the "B" side are grouped by account, voucher type and calendar day, and each group
            // becomes one voucher. Credit card rows on any other side are still processed one by one below.
            if (comboAsGrouping.SelectedIndex == 0)
            {
                // Date.Date drops the time, so on one account two bank-transaction rows at 09:00
                // and 15:00 on the same day land in the same group and become one voucher.
                var groupedRows = selectedRows.Where(w => w.VoucherType == (int)TransactionVoucherType.BankTransaction || w.VoucherType == (int)TransactionVoucherType.PerDiem || (w.VoucherType == (int)TransactionVoucherType.CreditCardSlip && w.DebitOrCredit == "B"))
                                                                                                                            .GroupBy(g => new { g.AccountId, g.VoucherType, Date = g.Date.Date })
                                                                                                                            .Select(s => new { VoucherType = s.Key.VoucherType, Datas = s.ToList() })
                                                                                                                            .ToList();

                var errorMessage = string.Empty;
                foreach (var groupedItem in groupedRows)
                {
                    // The error text is reset for each group. The first row that fails BeforeSave
                    // stops the checks for that group, and its message is written to every row of
                    // the group below, so one bad row blocks the whole group.
                    errorMessage = string.Empty;
                    foreach (var item in groupedItem.Datas)
                    {
                        errorMessage = BeforeSave(item);
                        if (!string.IsNullOrEmpty(errorMessage))
                            break;
                    }

                    if (string.IsNullOrEmpty(errorMessage))
                    {
                        var transactionResult = string.Empty;
                        // VoucherType is part of the group key, so the first row speaks for the
                        // whole group. Per diem groups go to YevmiyeFisiOlustur, and
                        // bank-transaction and "B"-side credit card groups go to
                        // BankaBorcAlacakFisiOlustur. An empty result means the voucher was
                        // created.
                        if (groupedItem.Datas.FirstOrDefault().VoucherType == (int)TransactionVoucherType.PerDiem)
                            transactionResult = ProcessHelper.YevmiyeFisiOlustur(groupedItem.Datas);
                        else
                            transactionResult = ProcessHelper.BankaBorcAlacakFisiOlustur(groupedItem.Datas);

                        if (string.IsNullOrEmpty(transactionResult))
                        {
                            // By default the description is the bank name, then " / ", then the
                            // voucher type description. It is replaced only when at least one row
                            // has a description and every row's description is the same.
                            // Descriptions "Rent" and "Rent" give "Rent", while "Rent" and "Fee",
                            // or "Rent" and null, keep the default.
                            var accountSummaryDescription = groupedItem.Datas.FirstOrDefault().AccountBankName + " / " + EnumHelper.GetDescription((TransactionVoucherType)groupedItem.Datas.FirstOrDefault().VoucherType);
                            if (groupedItem.Datas.Any(a => !string.IsNullOrEmpty(a.Description)) && groupedItem.Datas.GroupBy(g => g.Description).Count() == 1)
                            {
                                accountSummaryDescription = groupedItem.Datas.FirstOrDefault().Description;
                            }

                            foreach (var item in groupedItem.Datas)
                            {
                                // Each row of a saved group is counted, so a group of three rows
                                // adds 3 to transactionSuccess.
                                AfterSave(item, accountSummaryDescription);
                                transactionSuccess++;
                            }
                        }
                        else
                        {
                            foreach (var item in groupedItem.Datas)
                            {
                                // A failed voucher call writes the same result text to every row
                                // of the group.
                                gridView.SetRowCellValue(item.SelectedIndex, "TransactionResult", transactionResult);
                            }
                        }
                    }
                    else
                    {
                        foreach (var item in groupedItem.Datas)
                        {
                            gridView.SetRowCellValue(item.SelectedIndex, "TransactionResult", errorMessage);
                        }
                    }
                }

                // The grouped rows are removed with the same condition that selected them above,
                // so FisOlustur does not process them a second time. The two conditions must be
                // changed together.
                selectedRows.RemoveAll(w => w.VoucherType == (int)TransactionVoucherType.BankTransaction || w.VoucherType == (int)TransactionVoucherType.PerDiem || (w.VoucherType == (int)TransactionVoucherType.CreditCardSlip && w.DebitOrCredit == "B"));

                transactionSuccess += FisOlustur(selectedRows);

            }
            else
            {
                transactionSuccess += FisOlustur(selectedRows);
            }

            // The success message appears when even one row was saved, including when other rows
            // failed. Each distinct special account code gathered by AfterSave then opens its own
            // form.
            if (transactionSuccess > 0)
            {
                fenmeLia.InfoMessage.Show("Hesap ekstresi kayıtlarına ait fiş oluşturma süreci tamamlandı. Oluşturulan fişlere Hesap Ekstresi ekranından Sağ click - Fiş incele işlemiyle ulaşabilirsiniz.");
                if (specialAccountsForClose.Any())
                {
                    foreach (var item in specialAccountsForClose.Distinct())
                    {
                        AppHelper.Instance().OpenNetsisForm(5, 14, new List<string> { item });
                    }
                }
            }
            else
            {
                // dialogVirmanNo holds the state left by the last row FisOlustur handled, so the
                // failure message is hidden only when that row's duplicate prompt was declined.
                if (!dialogVirmanNo)
                    fenmeLia.InfoMessage.Show("Hesap ekstresi kayıtlarına ait fiş oluşturulamadı. Lütfen hataları kontrol ediniz.");
            }
        }

        /// <summary>
        /// Handles the rows one at a time and returns how many were saved. Remittal/EFT and
        /// virement rows first check for an existing matching transfer and may ask the user before
        /// creating a duplicate. Other voucher types go straight to their own ProcessHelper call.
        /// </summary>
        private int FisOlustur(List<NetsisAccountSummaryData> accountSummaryItems)
        {

            var transactionResult = string.Empty;
            var result = 0;

            foreach (var deger in accountSummaryItems)
            {
                // Reset for each row, so a prompt declined on an earlier row does not block this
                // row's save check further down.
                dialogVirmanNo = false;
                transactionResult = string.Empty;
                var errorMessage = BeforeSave(deger);
                if (string.IsNullOrEmpty(errorMessage))
                {
                    if (deger.VoucherType == (int)TransactionVoucherType.RemittalOrEft || deger.VoucherType == (int)TransactionVoucherType.Virement)
                    {
                        // A customer code entered by hand updates the customer card before the
                        // voucher is built.
                        if (deger.CustomerCodeManual)
                            ProcessHelper.UpdateCustomerCard(deger);

                        // Only the calendar day is used, at midnight, so the transfer lookup
                        // matches by day.
                        var date = deger.Date.ToString("yyyy-MM-dd 00:00:00.000");
                        var statu = deger.DebitOrCredit;

                        // On the "B" side the first character of the amount text is dropped, so an
                        // amount of -1250.5 becomes 1250.5. Other sides keep the amount as it is.
                        var amount = statu == "B" ? Convert.ToDouble(deger.Amount.ToString().Remove(0, 1)) : deger.Amount;
                        // The Currency text must be a name in LogoApp's CurrencyType enum, or
                        // Enum.Parse throws. The parsed value is mapped to the Netsis currency
                        // number used in the second query and in the duplicate check.
                        var curr = ProcessHelper.GetNetsisCurrencyNumber((int)Enum.Parse(typeof(LogoApp.Enums.CurrencyType), deger.Currency));
                        // A virement queries with direction 2, and a remittal/EFT with direction 1.
                        var direction = deger.VoucherType == (int)TransactionVoucherType.Virement ? 2 : 1;

                        var bankaKodObj = ProcessHelper.GetBnkHesSabitDetailFromBankCode(deger.ErpBankCode);
                        var karsiKod = ProcessHelper.GetErpFromBnkDebt(deger.DebtorIban);

                        // Amounts in any currency other than TL or TRY are converted with the
                        // row's rate and rounded to 4 decimals, so 100 at a rate of 32.12345
                        // becomes 3212.345. CurrencyRate.Value throws when the rate is empty.
                        if (deger.Currency != "TL" && deger.Currency != "TRY")
                            amount = Math.Round(amount * deger.CurrencyRate.Value, 4);

                        var existingTransfers = new List<NetsisCheckTransferModel>();
                        var transferQueries = new List<NetsisTransferModel>();

                        // Builds the two lookups in a fixed order, with the same date and amount.
                        // The first uses the bank account's currency (DovizTipi) and the second
                        // uses the statement currency.
                        for (int i = 0; i < 2; i++)
                        {
                            if (i == 0)
                            {
                                transferQueries.Add(new NetsisTransferModel { Date = date, Amount = amount, Curr = bankaKodObj.DovizTipi });
                            }
                            else if (i == 1)
                            {
                                transferQueries.Add(new NetsisTransferModel { Date = date, Amount = amount, Curr = curr });
                            }
                        }

                        // The statement-currency query runs only when the bank-currency query found
                        // nothing, so a transfer found by either query reaches the check below.
                        foreach (var item in transferQueries)
                        {
                            if (existingTransfers == null || existingTransfers.Count == 0)
                                existingTransfers = ProcessHelper.NetsisGetTransferList(item.Date, item.Amount, item.Curr, direction);
                        }

                        if (existingTransfers != null && existingTransfers.Count > 0)
                        {
                            // This runs only when a matching transfer was found. A returned value
                            // above 1 triggers the repeat prompt, and any other value creates the
                            // voucher directly.
                            var siraNo = ProcessHelper.NetsisCheckTransferList(date, amount, curr, bankaKodObj.DovizTipi, statu, deger.ErpBankCode, karsiKod, direction);
                            if (siraNo > 1)
                            {
                                // The message shows the original row amount with a comma for
                                // decimals and a dot for thousands, so 1234567.5 appears as
                                // "1.234.567,50".
                                string message = string.Format("{0} tarihinde {1} {2}'lik fiş daha önce oluşturulmuştur. Tekrar Oluşturmak istediğinize emin misiniz ?",
                                                                deger.Date.ToShortDateString(),
                                                                deger.Amount.ToString("#,##0.00", new System.Globalization.NumberFormatInfo()
                                                                {
                                                                    NumberDecimalSeparator = ",",
                                                                    NumberGroupSeparator = "."
                                                                }),
                                                                deger.Currency);

                                var secim = fenmeLia.InfoMessage.Show(message, MessageBoxButtons.YesNo);
                                if (secim == DialogResult.Yes)
                                {
                                    dialogVirmanNo = false;
                                    transactionResult = ProcessHelper.HavaleEftVirmanFisiOlustur(deger);
                                }
                                else
                                {
                                    // A declined prompt marks the row non-transferable and records
                                    // it as NotSent. transactionResult stays empty, but
                                    // dialogVirmanNo keeps the row from being counted or passed to
                                    // AfterSave.
                                    dialogVirmanNo = true;
                                    deger.IsNonTransferable = true;
                                    deger.Status = EnumHelper.GetDescription(DataStatus.NonTransferable);
                                    ProcessHelper.VoucherTypeTable.InsertTable(deger.UniqueId, deger.VoucherType, (int)TransactionStatus.NotSent, false, 0, "");
                                    gridView.RefreshRow(deger.SelectedIndex);
                                }
                            }
                            else
                            {
                                dialogVirmanNo = false;
                                transactionResult = ProcessHelper.HavaleEftVirmanFisiOlustur(deger);
                            }

                        }
                        else
                        {
                            dialogVirmanNo = false;
                            transactionResult = ProcessHelper.HavaleEftVirmanFisiOlustur(deger);
                        }
                    }
                    else if (deger.VoucherType == (int)TransactionVoucherType.BankTransaction || deger.VoucherType == (int)TransactionVoucherType.CreditCardSlip)
                    {
                        // Bank-transaction and credit card rows that reach this point each become
                        // a one-row voucher. With grouping on, these are only the credit card rows
                        // that are not on the "B" side.
                        transactionResult = ProcessHelper.BankaBorcAlacakFisiOlustur(new List<NetsisAccountSummaryData> { deger });
                    }
                    else if (deger.VoucherType == (int)TransactionVoucherType.CheckTransaction || deger.VoucherType == (int)TransactionVoucherType.BillTransaction)
                    {
                        transactionResult = ProcessHelper.CekSenetFisiOlustur(deger);
                    }
                    else if (deger.VoucherType == (int)TransactionVoucherType.SafeDeposit)
                    {
                        transactionResult = ProcessHelper.KasaFisiOlustur(deger);
                    }
                    else if (deger.VoucherType == (int)TransactionVoucherType.PerDiem)
                    {
                        transactionResult = ProcessHelper.YevmiyeFisiOlustur(new List<NetsisAccountSummaryData> { deger });
                    }

                    // A row counts as saved only when the voucher call returned no error text and
                    // no duplicate prompt was declined. A declined row falls to the else branch
                    // and gets an empty TransactionResult.
                    if (string.IsNullOrEmpty(transactionResult) && !dialogVirmanNo)
                    {
                        AfterSave(deger);
                        result++;
                    }
                    else
                    {
                        gridView.SetRowCellValue(deger.SelectedIndex, "TransactionResult", transactionResult);
                    }
                }
                else
                {
                    gridView.SetRowCellValue(deger.SelectedIndex, "TransactionResult", errorMessage);
                }
            }
            return result;
        }

        /// <summary>
        /// Runs only after a voucher was created. It marks the row Sent, reads back its voucher
        /// number, fills the check/bill columns, may update the bank card, and writes the outcome
        /// to the grid row. genelAciklama is passed only by the grouped path.
        /// </summary>
        private void AfterSave(NetsisAccountSummaryData accountSummaryItem, string genelAciklama = null)
        {
            ProcessHelper.VoucherTypeTable.InsertTable(accountSummaryItem.UniqueId, accountSummaryItem.VoucherType, (int)TransactionStatus.Sent);
            // The voucher number is looked up by the row's UniqueId, type, side and date once the
            // voucher exists, and it is shown in the grid below.
            accountSummaryItem.ErpFicheNo = ProcessHelper.GetFicheNoByUniqueId(accountSummaryItem.UniqueId, (TransactionVoucherType)accountSummaryItem.VoucherType, (TransactionVoucherType)accountSummaryItem.VoucherType, accountSummaryItem.DebitOrCredit, accountSummaryItem.Date);
            if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.CheckTransaction || accountSummaryItem.VoucherType == (int)TransactionVoucherType.BillTransaction)
            {
                // For check and bill rows, the codes of the created records are written back into
                // the grid columns.
                SetCheckBillColumns(accountSummaryItem.UniqueId, accountSummaryItem.SelectedIndex, accountSummaryItem.DebitOrCredit, accountSummaryItem.VoucherType);
            }
            if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.RemittalOrEft || accountSummaryItem.VoucherType == (int)TransactionVoucherType.Virement)
            {
                if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.Virement)
                {
                    // For a virement with the setting on, the bank card is updated only when there is
                    // no receiver IBAN and the bank code was not entered manually. With the
                    // setting off, and for every remittal/EFT, it is updated only when the bank code was
                    // entered manually.
                    if (_firmSettings.NotificationSettings.IsTransferFicheErpBankCodeUpdate)
                    {
                        if (string.IsNullOrEmpty(accountSummaryItem.ReceiverAccountIban) && !accountSummaryItem.BankCodeManual)
                            ProcessHelper.UpdateBankCard(accountSummaryItem);
                    }
                    else
                    {
                        if (accountSummaryItem.BankCodeManual)
                            ProcessHelper.UpdateBankCard(accountSummaryItem);
                    }
                }
                else
                {
                    if (accountSummaryItem.BankCodeManual)
                        ProcessHelper.UpdateBankCard(accountSummaryItem);
                }
            }


            //hesap ekstresi gridviewdaki ilgili alanlara aktarım sonundakı bilgiler setleniyor..
            gridView.SetRowCellValue(accountSummaryItem.SelectedIndex, "ErpFicheNo", accountSummaryItem.ErpFicheNo);
            // These grid cells are the only place the UI shows that the row was transferred.
            gridView.SetRowCellValue(accountSummaryItem.SelectedIndex, "TransactionResult", "Aktarım Yapıldı");
            gridView.SetRowCellValue(accountSummaryItem.SelectedIndex, "Status", EnumHelper.GetDescription(DataStatus.Saved));


            // The explanation is chosen in this order: the row's own GeneralExplanation, then the
            // passed text, then the row's Description. A grouped row with no own explanation
            // therefore gets the group description built in the save click.
            if (!string.IsNullOrEmpty(accountSummaryItem.GeneralExplanation))
            {
                genelAciklama = accountSummaryItem.GeneralExplanation;
            }
            else if (string.IsNullOrEmpty(genelAciklama))
            {
                genelAciklama = accountSummaryItem.Description;
            }
            gridView.SetRowCellValue(accountSummaryItem.SelectedIndex, "GeneralExplanation", genelAciklama);

            // Special accounts are only collected here. SaveButton_Click opens their forms after
            // the batch, and only when at least one row was saved.
            if (!string.IsNullOrEmpty(accountSummaryItem.ErpCustomerCode))
            {
                if (ProcessHelper.IsSpecialAccount(accountSummaryItem.ErpCustomerCode))
                {
                    specialAccountsForClose.Add(accountSummaryItem.ErpCustomerCode);
                }
            }
        }

        /// <summary>
        /// Returns the first failing rule's message, or an empty string when the row may be saved.
        /// Callers treat any non-empty text as failure and write it to the row's TransactionResult
        /// cell.
        /// </summary>
        private string BeforeSave(NetsisAccountSummaryData accountSummaryItem)
        {
            if (string.IsNullOrEmpty(accountSummaryItem.NetHesCode))
            {
                return $"Banka Hesap Kodu bulunamadı. Banka Hesap Kayıtlarında {accountSummaryItem.AccountIban} iban nolu hesabı kontrol ediniz.";
            }

            // Check and bill rows skip the column checks. For all other rows, a visible project,
            // accounting-reference or plasiyer column makes that code required, except that per
            // diem rows need no plasiyer code.
            if (accountSummaryItem.VoucherType != (int)TransactionVoucherType.CheckTransaction && accountSummaryItem.VoucherType != (int)TransactionVoucherType.BillTransaction)
            {
                if (colProjectCode.Visible && string.IsNullOrEmpty(accountSummaryItem.ProjectCode))
                {
                    return "Proje uygulaması açık olduğundan, her kayıt için proje kodu seçimi zorunludur!";
                }

                if (colMuhRefCode.Visible && string.IsNullOrEmpty(accountSummaryItem.MuhRefCode))
                {
                    return "Muhasebe uygulaması açık olduğundan, her kayıt için muhasebe referans kodu seçimi zorunludur!";
                }

                if (colPlasiyerCode.Visible && string.IsNullOrEmpty(accountSummaryItem.PlasiyerCode)
                    && accountSummaryItem.VoucherType != (int)TransactionVoucherType.PerDiem)
                {
                    return "Plasiyer uygulaması açık olduğundan, her kayıt için plasiyer kodu seçimi zorunludur!";
                }
            }

            // Only the first voucher-type rule that matches is checked. A remittal/EFT needs either a
            // customer code or a bank code, while a virement needs the bank code.
            if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.RemittalOrEft && string.IsNullOrEmpty(accountSummaryItem.ErpCustomerCode) && string.IsNullOrEmpty(accountSummaryItem.ErpBankCode))
            {
                return "ERP Cari Hesap bilgisi veya ERP Banka Kodu bilgisi zorunludur.";
            }
            else if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.Virement && string.IsNullOrEmpty(accountSummaryItem.ErpBankCode))
            {
                return "ERP Banka Kodu bilgisi zorunludur.";
            }
            else if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.PerDiem && string.IsNullOrEmpty(accountSummaryItem.BankAccountingCode))
            {
                return "Banka Muhasebe Kodu bilgisi zorunludur.";
            }
            else if ((accountSummaryItem.VoucherType == (int)TransactionVoucherType.BankTransaction || accountSummaryItem.VoucherType == (int)TransactionVoucherType.PerDiem) && string.IsNullOrEmpty(accountSummaryItem.AccountingCode))
            {
                return "ERP Muhasebe Kodu bilgisi zorunludur.";
            }
            else if ((accountSummaryItem.VoucherType == (int)TransactionVoucherType.BankTransaction ||
                        accountSummaryItem.VoucherType == (int)TransactionVoucherType.CheckTransaction ||
                        accountSummaryItem.VoucherType == (int)TransactionVoucherType.BillTransaction ||
                        accountSummaryItem.VoucherType == (int)TransactionVoucherType.CreditCardSlip) &&
                        string.IsNullOrEmpty(accountSummaryItem.DekontSeriNo))
            {
                return "Dekont Seri No bilgisi zorunludur. Lütfen Online Hesap Özeti Uygulaması -> Kural Tanımları ekranından doldurunuz.";
            }
            else if ((accountSummaryItem.VoucherType == (int)TransactionVoucherType.CheckTransaction || accountSummaryItem.VoucherType == (int)TransactionVoucherType.BillTransaction) && string.IsNullOrEmpty(accountSummaryItem.ErpCheckBillNo))
            {
                return "ERP Çek/Senet No bilgisi zorunludur.";
            }

            // For credit card rows, a code is required whenever the row's slip settings define that
            // code, whatever the column visibility.
            if (accountSummaryItem.VoucherType == (int)TransactionVoucherType.CreditCardSlip)
            {
                if (!string.IsNullOrEmpty(accountSummaryItem.TransactionSlipSettings?.AccountingReferenceCode)
                    && string.IsNullOrEmpty(accountSummaryItem?.MuhRefCode))
                {
                    return "Muhasebe uygulaması açık olduğundan, her kayıt için muhasebe referans kodu seçimi zorunludur!";
                }

                if (!string.IsNullOrEmpty(accountSummaryItem.TransactionSlipSettings?.PlasiyerCode)
                    && string.IsNullOrEmpty(accountSummaryItem?.PlasiyerCode))
                {
                    return "Plasiyer uygulaması açık olduğundan, her kayıt için plasiyer kodu seçimi zorunludur!.";
                }

                if (!string.IsNullOrEmpty(accountSummaryItem.TransactionSlipSettings?.ProjectCode)
                    && string.IsNullOrEmpty(accountSummaryItem?.ProjectCode))
                {
                    return "Proje uygulaması açık olduğundan, her kayıt için proje kodu seçimi zorunludur!";
                }
            }

            // An empty string means valid, and both save paths test for it with
            // string.IsNullOrEmpty.
            return String.Empty;
        }

        /// <summary>
        /// Maps the voucher type and side to a record type. Checks give 1 on the credit side and 2
        /// otherwise, and bills give 3 on the credit side and 4 otherwise. The credit side is
        /// recognized by "Credit", "Alacak" or "A". Records of that type are then read and their
        /// codes copied into the grid row.
        /// </summary>
        private void SetCheckBillColumns(string uniqueId, int selectedIndex, string debitOrCredit, int voucherType)
        {
            int checkBillTip = 1;
            if (voucherType == (int)TransactionVoucherType.CheckTransaction)
            {
                checkBillTip = debitOrCredit == "Credit" || debitOrCredit == "Alacak" || debitOrCredit == "A" ? 1 : 2;
            }
            if (voucherType == (int)TransactionVoucherType.BillTransaction)
            {
                checkBillTip = debitOrCredit == "Credit" || debitOrCredit == "Alacak" || debitOrCredit == "A" ? 3 : 4;
            }

            var checkBillModel = ProcessHelper.GetCheckBillDekontFromTable(uniqueId, checkBillTip);

            // Types 1 and 3 take the transfer account and debtor customer codes, and types 2 and 4
            // take the bank code and the ScVerilenK value. Distinct values are joined with ";", so
            // records with bank codes B01, B01 and B02 give "B01;B02".
            gridView.SetRowCellValue(selectedIndex, "ErpBankCode", string.Join(";", checkBillTip == 1 || checkBillTip == 3 ? checkBillModel.Select(s => s.VirmanHesapKodu).Distinct().ToList() : checkBillModel.Select(s => s.BankaKodu).Distinct().ToList()));
            gridView.SetRowCellValue(selectedIndex, "ErpCustomerCode", string.Join(";", checkBillTip == 1 || checkBillTip == 3 ? checkBillModel.Select(s => s.BorcCariKodu).Distinct().ToList() : checkBillModel.Select(s => s.ScVerilenK).Distinct().ToList()));
            gridView.SetRowCellValue(selectedIndex, "PlasiyerCode", string.Join(";", checkBillModel.Select(s => s.PlasiyerCode).Distinct().ToList()));
            gridView.SetRowCellValue(selectedIndex, "ProjectCode", string.Join(";", checkBillModel.Select(s => s.ProjectCode).Distinct().ToList()));
            gridView.SetRowCellValue(selectedIndex, "MuhRefCode", string.Join(";", checkBillModel.Select(s => s.MuhRefCode).Distinct().ToList()));
        }

        /// <summary>
        /// Opens the voucher of the focused row, and does nothing when the row has no voucher
        /// number yet.
        /// </summary>
        private void fisInceleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var row = (Models.NetsisAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
            if (!string.IsNullOrEmpty(row.ErpFicheNo))
            {
                ProcessHelper.OpenErpSlip(row);
            }
        }

        /// <summary>
        /// Same as the handler above, except that it passes true to OpenErpSlip.
        /// </summary>
        private void fisDegistirToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var row = (Models.NetsisAccountSummaryData)gridView.GetRow(gridView.FocusedRowHandle);
            if (!string.IsNullOrEmpty(row.ErpFicheNo))
            {
                ProcessHelper.OpenErpSlip(row, true);
            }
        }
    }
}
