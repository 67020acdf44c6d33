/*
 * Builds a window that summarizes bank account transactions. The constructor stores the request,
 * the chosen account, the account list and a dashboard refresh callback, then sets up the screen.
 * Setup runs only once the controls exist. It shows each optional code column only when
 * ProcessHelper reports the matching feature, restores the grouping combo from stored settings,
 * and hides the balance column. The bank name and IBAN columns stay hidden unless the account's
 * bank code or account id is the string "0".
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using eLogoBanking.Common;
using eLogoBanking.Common.ExternalTables;
using eLogoBanking.Common.Models;
using fenmeLia.Process;
using NAF.Plugin.UI;
using Newtonsoft.Json;

namespace fenmeLia
{
    public partial class AccountSummary : LogoBaseForm
    {
        #region Private Property
        /// <summary>
        /// Request handed to the constructor and held for the life of the form.
        /// </summary>
        private BankAccountTransactionRequest _bankAccountTransactionRequest;
        private List<BankAccountTransactionResponse> _bankAccountTransactionResponse;
        /// <summary>
        /// Account the form was opened with; InitializeScreen reads its BankCode and AccountId to
        /// decide whether the bank name and IBAN columns are shown.
        /// </summary>
        private AccountInformation _accountInfo;
        /// <summary>
        /// Being readonly, this is assigned only in the constructor; the reference stays fixed,
        /// though the list's own contents are not protected by that.
        /// </summary>
        private readonly List<AccountInformation> _accountInformationList;
        private FirmSettings _firmSettings;
        /// <summary>
        /// Every row of the settings table, loaded once in InitializeScreen; the grouping combo's
        /// starting index is looked up here by the TransactionAsGroupComboIndex key.
        /// </summary>
        private List<EhoSettingsModel> _ehoSettingsModels;
        private bool dialogVirmanNo = false;
        /// <summary>
        /// Created in the constructor with the log level from the application settings and, being
        /// readonly, never replaced afterwards.
        /// </summary>
        private readonly Log _log;
        private List<ExchangeRates> _exchanges;
        /// <summary>
        /// Callback supplied by whoever opens the form, kept so the form can trigger a dashboard
        /// refresh later.
        /// </summary>
        private Action _refreshDashboard;
        private List<String> specialAccountsForClose;
        private bool IsHeaderClicked;
        private int headerClickCount;
        /// <summary>The export page header as designed, with its dtStart and dtEnd tokens.</summary>
        private string _rtfPageHeader;
        /// <summary>The italic font of missing and duplicate rows, made once for all cell paints.</summary>
        private System.Drawing.Font _italicFont;
        #endregion
        #region Grid Control

        /// <summary>
        /// The only public control field, so code outside the form can reach the grid directly;
        /// every other control here is private.
        /// </summary>
        public DevExpress.XtraGrid.GridControl grdAccountSummary;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn colAccountBankName;
        private DevExpress.XtraGrid.Columns.GridColumn colAccountIban;
        private DevExpress.XtraGrid.Columns.GridColumn colUniqueId;
        private DevExpress.XtraGrid.Columns.GridColumn colDate;
        private DevExpress.XtraGrid.Columns.GridColumn colDescription;
        private DevExpress.XtraGrid.Columns.GridColumn colStringAmount;
        private DevExpress.XtraGrid.Columns.GridColumn colCurrencyRate;
        private DevExpress.XtraGrid.Columns.GridColumn colTransactionCode;
        private DevExpress.XtraGrid.Columns.GridColumn colReceiverBankBranchCode;
        private DevExpress.XtraGrid.Columns.GridColumn colReceiverAccountIban;
        private DevExpress.XtraGrid.Columns.GridColumn colOppositeIdOrTaxNumber;
        private DevExpress.XtraGrid.Columns.GridColumn colErpBankCode;
        private DevExpress.XtraGrid.Columns.GridColumn colErpCustomerCode;
        private DevExpress.XtraGrid.Columns.GridColumn colErpSafeDepositCode;
        private DevExpress.XtraGrid.Columns.GridColumn colFicheType;
        private DevExpress.XtraGrid.Columns.GridColumn colStatus;
        private DevExpress.XtraGrid.Columns.GridColumn colErpFicheNo;
        private DevExpress.XtraGrid.Columns.GridColumn colOppositeCurrAmount;
        private DevExpress.XtraGrid.Columns.GridColumn colOppositeCurr;
        private DevExpress.XtraGrid.Columns.GridColumn colOppositeCurrType;
        private DevExpress.XtraGrid.Columns.GridColumn colTransactionSlipSettings;
        private DevExpress.XtraEditors.DateEdit dtEnd;
        private DevExpress.XtraEditors.DateEdit dtStart;
        private DevExpress.XtraEditors.SimpleButton getDataButton;
        private DevExpress.XtraEditors.SimpleButton saveButton;
        private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxValidationProvider1;
        private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxValidationProvider2;
        private DevExpress.XtraEditors.DXErrorProvider.DXValidationProvider dxValidationProvider3;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fisDegistirToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fisInceleToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem changeSlipTypeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewDekontPdfMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setTransactionNonTransferableMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setTransactionTransferableMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setAllCustomerCodeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setAllProjectCodeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setAllBankCodeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setAllBankCodeForHavaleEftMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setAllBankCodeForTransferMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setAllAccountingCodeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem remittalOrEftSlipMenuItem;
        private System.Windows.Forms.ToolStripMenuItem virementSlipMenuItem;
        private System.Windows.Forms.ToolStripMenuItem creditCardSlipMenuItem;
        private System.Windows.Forms.ToolStripMenuItem safeDepositSlipMenuItem;
        private System.Windows.Forms.ToolStripMenuItem perDiemSlipMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bankSlipMenuItem;
        private System.Windows.Forms.ToolStripMenuItem checkSlipMenuItem;
        private System.Windows.Forms.ToolStripMenuItem billSlipMenuItem;
        private DevExpress.XtraEditors.LabelControl notificationLabel;
        private System.Windows.Forms.Panel panel1;
        private DevExpress.XtraGrid.Columns.GridColumn colCustomerCodeManual;
        private DevExpress.XtraGrid.Columns.GridColumn colBankCodeManual;
        private DevExpress.XtraGrid.Columns.GridColumn colMissingField;
        private DevExpress.XtraEditors.SimpleButton saveAsExcelButton;
        private DevExpress.XtraEditors.SimpleButton saveAsPdfButton;
        private DevExpress.XtraEditors.SimpleButton changeSlipTypeButton;
        private DevExpress.XtraGrid.Columns.GridColumn colProjectCode;
        private System.Windows.Forms.BindingSource accountSummaryDataBindingSource;
        private DevExpress.XtraGrid.Columns.GridColumn colMuhRefCode;
        private DevExpress.XtraGrid.Columns.GridColumn colPlasiyerCode;
        private DevExpress.XtraGrid.Columns.GridColumn colErpAccountingCode;
        private DevExpress.XtraGrid.Columns.GridColumn colBankAccountingCode;
        private DevExpress.XtraGrid.Columns.GridColumn colErpCreditCardNo;
        private DevExpress.XtraGrid.Columns.GridColumn colErpCheckBillNo;
        private DevExpress.XtraGrid.Columns.GridColumn colTransactionResult;
        private DevExpress.XtraGrid.Columns.GridColumn colUserDescription;

        #endregion
        private DevExpress.XtraGrid.Columns.GridColumn colDekontNo;
        private DevExpress.XtraGrid.Columns.GridColumn colOppositeCurrencyCanChange;
        private DevExpress.XtraEditors.ComboBoxEdit comboAsGrouping;
        private DevExpress.XtraEditors.LabelControl comboLabelControl;
        private DevExpress.XtraEditors.LabelControl comboInfolabelControl;
        private RepositoryItemButtonEdit getErpBankCodeRepoItemButtonEdit;
        private RepositoryItemButtonEdit getErpCustomerCodeRepoItemButtonEdit;
        private RepositoryItemButtonEdit getErpAccountingCodeRepoItemButtonEdit;
        private RepositoryItemButtonEdit getBankAccountingCodeRepoItemButtonEdit;
        private RepositoryItemButtonEdit getErpCreditCardNoRepoItemButtonEdit;
        private RepositoryItemButtonEdit getProjectCodeRepoItemButtonEdit;
        private RepositoryItemButtonEdit getMuhRefCodeRepoItemButtonEdit;
        private RepositoryItemButtonEdit getPlasiyerCodeRepoItemButtonEdit;
        private RepositoryItemButtonEdit getErpCheckBillNoRepoItemButtonEdit;
        private RepositoryItemButtonEdit getOppositeCurrencyRepoItemButtonEdit;
        private RepositoryItemButtonEdit getErpSafeDepositCodeRepoItemButtonEdit;
        private RepositoryItemTextEdit colDekontNoRepoItemTextEdit;
        private ComboBox bankSelectorComboBox;
        private ComboBox accountSelectorComboBox;
        private Label label2;
        private Label label1;
        private Label label3;
        private CheckBox chcShowErpRecords;
        private CheckBox chcShowBalanceColumn;
        private DevExpress.XtraGrid.Columns.GridColumn colStringBalance;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The order of steps matters: the caption is set first, the controls are then created, the
        /// arguments are stored, and the screen setup runs last, since it depends on both the
        /// controls and the stored account.
        /// </summary>
        public AccountSummary(BankAccountTransactionRequest bankAccountTransactionRequest,
            AccountInformation accountInfo, System.Collections.Generic.List<AccountInformation> accountInformationList, Action refreshDashboard)
        {
            FormCaption = "Hesap Özeti";
            // Must run before InitializeScreen, which sets properties on the columns and the combo
            // created here; reversing the two would reach control fields that are still null.
            InitializeComponent();

            _bankAccountTransactionRequest = bankAccountTransactionRequest;
            _accountInfo = accountInfo;
            _accountInformationList = accountInformationList;
            // The log level is read from ProcessHelper.AppSettings once, at construction, so later
            // changes to that setting do not affect this form's logger.
            _log = new Log(ProcessHelper.AppSettings.LogLevel);
            _refreshDashboard = refreshDashboard;
            // Called last because it reads _accountInfo, which is assigned just above; moving it
            // earlier would leave that field null.
            InitializeScreen();
        }


        /// <summary>
        /// Adjusts the freshly built grid and combo to the current settings and account, and loads
        /// the settings list that the rest of the form can reuse.
        /// </summary>
        private void InitializeScreen()
        {
            // Each optional column follows its own ProcessHelper check, so a column visible in the
            // layout can still be hidden at run time when its feature is off.
            colProjectCode.Visible = ProcessHelper.IsOpenProjectApp();
            colMuhRefCode.Visible = ProcessHelper.IsOpenMuhRefApp();
            colPlasiyerCode.Visible = ProcessHelper.IsOpenPlasiyerApp();

            // SelectAll returns the whole settings table; the code below filters it in memory by
            // key rather than querying for a single setting.
            _ehoSettingsModels = ProcessHelper.EhoSettingsTable.SelectAll();
            // With no stored settings the combo keeps the index it already has; with settings
            // present but no grouping key, it falls back to index 1.
            if (_ehoSettingsModels.Count > 0)
            {
                var transactionAsGroupComboIndexValue = _ehoSettingsModels.Where(w => w.SettingKey == "TransactionAsGroupComboIndex").FirstOrDefault();
                // The stored text is converted with Convert.ToInt32, so it must hold an integer;
                // for example, a SettingValue of "2" selects the combo's third item.
                comboAsGrouping.SelectedIndex = transactionAsGroupComboIndexValue != null ? Convert.ToInt32(transactionAsGroupComboIndexValue.SettingValue) : 1;
            }

            // The balance column starts hidden in every case, whatever the account or the
            // settings.
            colStringBalance.Visible = false;
            // The chained assignment sets both columns to false in one statement, so the test
            // below only has to switch them back on.
            colAccountBankName.Visible = colAccountIban.Visible = false;
            // Either field equal to "0" is enough: BankCode "0" with AccountId "15" still shows
            // both columns, while BankCode "12" with AccountId "15" leaves them hidden.
            if (_accountInfo.BankCode == "0" || _accountInfo.AccountId == "0")
                colAccountBankName.Visible = colAccountIban.Visible = true;
        }
    }
}
