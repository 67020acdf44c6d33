// Stands in for the DevExpress WinForms control library: editor settings (DevExpress.XtraEditors.Repository)
// and the editor helper types of DevExpress.XtraEditors.Controls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    /// <summary>Ellipsis is the kind of a button made with the parameterless constructor.</summary>
    public enum ButtonPredefines
    {
        Ellipsis,
        Delete,
        Plus
    }

    public enum TextEditStyles
    {
        Standard,
        HideTextEditor
    }

    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis)
        {
        }

        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public ButtonPredefines Kind { get; set; }
    }

    public class EditorButtonCollection
    {
        internal readonly List<EditorButton> Items = new List<EditorButton>();

        public void AddRange(EditorButton[] buttons)
        {
            Items.AddRange(buttons);
        }
    }

    public class ComboBoxItemCollection
    {
        internal readonly List<object> Items = new List<object>();
        internal Action Changed;

        public void AddRange(object[] items)
        {
            Items.AddRange(items);
            Changed?.Invoke();
        }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button)
        {
            Button = button;
        }

        public EditorButton Button { get; }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    /// <summary>Value is the text typed into the cell editor; set Valid to false to keep the editor open.</summary>
    public class BaseContainerValidateEditorEventArgs : EventArgs
    {
        public BaseContainerValidateEditorEventArgs(object value)
        {
            Value = value;
        }

        public object Value { get; set; }

        public bool Valid { get; set; } = true;

        public string ErrorText { get; set; }
    }

    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItem : Component, ISupportInitialize
    {
        internal Action Changed;

        public bool AutoHeight { get; set; } = true;

        public string Name { get; set; }

        /// <summary>
        /// BeginInit does nothing in this stub, so a change made before EndInit raises Changed at
        /// once, while DevExpress holds back the item's change notifications from BeginInit until
        /// EndInit.
        /// </summary>
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
            Changed?.Invoke();
        }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        public int MaxLength { get; set; }
    }

    /// <summary>A text editor with buttons; in a grid column each button raises ButtonClick.</summary>
    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles textEditStyle;

        public event ButtonPressedEventHandler ButtonClick;

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();

        public TextEditStyles TextEditStyle
        {
            get { return textEditStyle; }
            set { textEditStyle = value; Changed?.Invoke(); }
        }

        internal void RaiseButtonClick(object sender, EditorButton button)
        {
            ButtonClick?.Invoke(sender, new ButtonPressedEventArgs(button));
        }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public RepositoryItemComboBox()
        {
            Items.Changed = () => Changed?.Invoke();
        }

        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
    }

    /// <summary>Settings of the time part of a date editor's calendar (kept, not shown).</summary>
    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
    }
}
