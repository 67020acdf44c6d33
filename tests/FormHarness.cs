using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using eLogoBanking.Common.Models;
using fenmeLia;
using Newtonsoft.Json;

/// <summary>Opens the real statement form on the test environment and answers the dialogs it shows.</summary>
static class FormHarness
{
    const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    static readonly Queue<Func<Form, bool>> answers = new Queue<Func<Form, bool>>();
    /// <summary>Texts of the message boxes shown since the last Open, newest last.</summary>
    public static readonly List<string> Messages = new List<string>();
    static readonly Dictionary<Form, int> waiting = new Dictionary<Form, int>();
    static Timer timer;

    public static AccountSummary Open(string accountId = "101", string start = "2026-11-16", string end = "2026-12-11", bool reset = true, Action refreshDashboard = null)
    {
        if (reset)
            TestEnvironment.ResetDatabase();
        var accounts = JsonConvert.DeserializeObject<List<AccountInformation>>(
            File.ReadAllText(Path.Combine(TestEnvironment.Root, "stubs/EhoCloud/data/accounts.json")));
        var account = accounts.First(a => a.AccountId == accountId);
        var request = new BankAccountTransactionRequest { StartDate = start, EndDate = end, AccountId = account.AccountId, BankId = account.BankId, Iban = account.Iban };
        var form = new AccountSummary(request, account, accounts, refreshDashboard ?? (() => { }));
        // Each test answers its own dialogs: answers and messages an earlier test left are dropped.
        answers.Clear();
        Messages.Clear();
        StartTimer();
        form.Show();
        Application.DoEvents();
        return form;
    }

    /// <summary>Queues an answer for the next modal dialog; it returns false to wait for a later one.</summary>
    public static void Answer(Func<Form, bool> answer)
    {
        answers.Enqueue(answer);
        StartTimer();
    }

    /// <summary>From the first form on, a timer answers (or cancels) every modal dialog.</summary>
    static void StartTimer()
    {
        if (timer != null)
            return;
        timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) =>
        {
            foreach (var f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible).ToList())
            {
                if (!waiting.ContainsKey(f) && f.GetType().GetField("msgbox_text", All)?.GetValue(f) is string text)
                    Messages.Add(text);
                // A dialog nobody answers within about five seconds is cancelled, so no test hangs.
                waiting[f] = waiting.TryGetValue(f, out int ticks) ? ticks + 1 : 0;
                if (answers.Count == 0 || ticks > 50)
                    f.DialogResult = DialogResult.Cancel;
                else if (answers.Peek()(f))
                    answers.Dequeue();
            }
        };
        timer.Start();
    }

    /// <summary>Drops the queued answers no dialog has taken; returns how many there were.</summary>
    public static int DropAnswers()
    {
        int count = answers.Count;
        answers.Clear();
        return count;
    }

    /// <summary>Answers the next message box with the given button.</summary>
    public static void AnswerMessage(DialogResult result) => Answer(f =>
    {
        if (!f.GetType().FullName.Contains("MessageBox"))
            return false;
        f.DialogResult = result;
        return true;
    });

    /// <summary>Answers the next file dialog (Mono's save/open form): types the path as the file name and presses its OK button.</summary>
    public static void AnswerFile(string path) => Answer(f =>
    {
        var name = f.Controls.OfType<ComboBox>().FirstOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
        if (name == null || !(f.AcceptButton is Button ok))
            return false;
        name.Text = path;
        ok.PerformClick();
        return true;
    });

    public static T Get<T>(object target, string name) =>
        (T)(target.GetType().GetField(name, All)?.GetValue(target) ?? target.GetType().GetProperty(name, All).GetValue(target));

    public static object Call(object target, string method, params object[] args) =>
        target.GetType().GetMethod(method, All).Invoke(target, args);

    /// <summary>Calls an event handler of the form with empty arguments.</summary>
    public static void Click(object target, string handler) => Call(target, handler, target, EventArgs.Empty);
}
