/*
 * Lets the user pick an ERP code by loading a table of candidates and showing it in LookUpForm
 * under a Turkish title. Most lookups select a whole table ordered by code. The bank lookup
 * filters by the row's own account and slip type in SQL, and the safe lookup loads all safes and
 * filters them by currency in memory.
 */
using System.Data;
using System.Linq;
using eLogoBanking.Common.Models.Enums;
using fenmeLia.UI;

namespace fenmeLia.Process
{
    /// <summary>The lookup dialogs over the ERP tables; each returns the chosen code, "" when cancelled.</summary>
    public static partial class ProcessHelper
    {
        public static string GetErpCustomerCodeFromLookUp()
        {
            return LookUpForm.Show("Cari Hesaplar", Db.GetDataTable("SELECT CARI_KOD AS KOD, ADI, VERGI_NO, IBAN FROM CARISABIT ORDER BY CARI_KOD"));
        }

        /// <summary>Bank accounts without the row's own account; for type 7 only the own account.</summary>
        public static string GetErpBankCodeFromLookUp(string netHesCode, int voucherType)
        {
            // With Own = 1 (safe slip, type 7) only the row's own account is listed, for the
            // safe's bank side; otherwise every account except the own one is listed, as the
            // counter of a transfer. A null code becomes "", so Own = 0 then lists every account
            // with a non-empty code.
            return LookUpForm.Show("Banka Hesapları", Db.GetDataTable("SELECT B.NETHESKODU AS KOD, B.ADI, B.IBAN, B.HESAPNO, D.ISIM AS DOVIZ " +
                "FROM BNKHESSABIT B LEFT JOIN DOVIZ D ON D.SIRA = B.DOVIZTIPI " +
                "WHERE (@Own = 1 AND B.NETHESKODU = @Code) OR (@Own = 0 AND B.NETHESKODU <> @Code) ORDER BY B.NETHESKODU",
                new { Own = voucherType == (int)TransactionVoucherType.SafeDeposit ? 1 : 0, Code = netHesCode ?? "" }));
        }

        public static string GetErpAccountingCodeFromLookUp()
        {
            return LookUpForm.Show("Muhasebe Hesapları", Db.GetDataTable("SELECT HESAP_KODU AS KOD, ADI FROM MUHPLAN ORDER BY HESAP_KODU"));
        }

        public static string GetProjectCodeFromLookUp()
        {
            return LookUpForm.Show("Projeler", Db.GetDataTable("SELECT KOD, ADI FROM PROJE ORDER BY KOD"));
        }

        public static string GetMuhRefCodeFromLookUp()
        {
            return LookUpForm.Show("Muhasebe Referansları", Db.GetDataTable("SELECT KOD, ADI FROM MUHREF ORDER BY KOD"));
        }

        public static string GetPlasiyerCodeFromLookUp()
        {
            return LookUpForm.Show("Plasiyerler", Db.GetDataTable("SELECT KOD, ADI FROM PLASIYER ORDER BY KOD"));
        }

        /// <summary>Returns the ERP currency number.</summary>
        public static string GetErpCurrencyFromLookUp()
        {
            return LookUpForm.Show("Döviz Tipleri", Db.GetDataTable("SELECT SIRA, ISIM FROM DOVIZ ORDER BY SIRA"));
        }

        public static string GetCreditCardNoFromLookUp()
        {
            return LookUpForm.Show("Kredi Kartları", Db.GetDataTable("SELECT KARTNO, ADI FROM KREDIKARTI ORDER BY KARTNO"));
        }

        /// <summary>Safes whose currency (ERP number) is in the comma-separated list, e.g. "0,2".</summary>
        public static string GetSafeDepositCodeFromLookUp(string currencyTypeNumbers)
        {
            // A null list allows TL only; entries are trimmed, so "0, 2" allows both 0 and 2, and
            // each is compared as text with the safe's DOVIZTIPI.
            var allowed = (currencyTypeNumbers ?? "0").Split(',').Select(s => s.Trim()).ToList();
            DataTable safes = Db.GetDataTable("SELECT K.KSMAS_KOD AS KOD, K.ADI, K.DOVIZTIPI, D.ISIM AS DOVIZ FROM KASA K " +
                "LEFT JOIN DOVIZ D ON D.SIRA = K.DOVIZTIPI ORDER BY K.KSMAS_KOD");
            // Clone copies the columns without rows, so ImportRow can add only the allowed safes
            // with their values; when none qualify, the dialog still opens with an empty table.
            DataTable shown = safes.Clone();
            foreach (DataRow row in safes.Rows)
            {
                if (allowed.Contains(Str(row["DOVIZTIPI"])))
                    shown.ImportRow(row);
            }
            return LookUpForm.Show("Kasalar", shown);
        }
    }
}
