/*
 * Tests a ControlNumberEdit hosted on a shown form with a TextBox below it, by sending synthetic
 * key messages to the edit's first child control, the inner box. Send copies the message loop's
 * order of calls, Type builds key-down and character pairs from a string, and Tab also sets Ctrl
 * and Shift in Mono's X11 keyboard state, so the Tab test needs that driver.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using WindowsControlLibrary1;
using Xunit;

public class ControlNumberEditTests
{
    const int WM_KEYDOWN = 0x100, WM_CHAR = 0x102;

    /// <summary>
    /// WndProc is protected on Control, so reflection is the only way to call it from here.
    /// </summary>
    static readonly MethodInfo WndProc = typeof(Control).GetMethod("WndProc", BindingFlags.NonPublic | BindingFlags.Instance);

    static Form Host(out ControlNumberEdit edit, out TextBox next)
    {
        var form = new Form();
        form.Controls.Add(edit = new ControlNumberEdit());
        form.Controls.Add(next = new TextBox { Top = 30 });
        form.Show();
        // Keys are sent to Controls[0], so focus must start there for the Tab test's focus checks
        // to mean anything.
        edit.Controls[0].Focus();
        return form;
    }

    // Hands one message to the box as the message loop does: PreProcessMessage first, WndProc when it is not taken.
    static bool Send(Control box, int msg, int wParam)
    {
        var m = Message.Create(box.Handle, msg, (IntPtr)wParam, IntPtr.Zero);
        if (box.PreProcessMessage(ref m))
            return false;
        WndProc.Invoke(box, new object[] { m });
        return true;
    }

    /// <summary>
    /// Key codes: digits and letters map to their upper-case character, '.' to OemPeriod, and '\b'
    /// (8) to Keys.Back.
    /// </summary>
    static void Type(Control box, string text)
    {
        foreach (char c in text)
            if (Send(box, WM_KEYDOWN, c == '.' ? (int)Keys.OemPeriod : char.ToUpper(c)))
                Send(box, WM_CHAR, c);
    }

    // Presses Tab in the box with the given modifiers held, set where Mono's X11 driver keeps the keyboard's state.
    static void Tab(Control box, Keys modifiers)
    {
        var keyboard = typeof(Form).Assembly.GetType("System.Windows.Forms.XplatUIX11")
            .GetField("Keyboard", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        var state = (byte[])keyboard.GetType().GetField("key_state_table", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(keyboard);
        // 0x80 is the high bit, which marks a key as down in a key state table.
        state[(int)Keys.ControlKey] = (byte)((modifiers & Keys.Control) != 0 ? 0x80 : 0);
        state[(int)Keys.ShiftKey] = (byte)((modifiers & Keys.Shift) != 0 ? 0x80 : 0);
        try { Send(box, WM_KEYDOWN, (int)Keys.Tab); }
        finally { state[(int)Keys.ControlKey] = state[(int)Keys.ShiftKey] = 0; }
    }

    [Fact]
    public void TypingLetsOnlyDigitsInAndShowsTheRefusedOnes()
    {
        using (var form = Host(out var edit, out _))
        {
            var handled = new Dictionary<char, bool>();
            // A repeated character overwrites its earlier entry, so each key holds its last
            // Handled value.
            edit.KeyPress += (sender, e) => handled[e.KeyChar] = e.Handled;
            Type(edit.Controls[0], "12a3.b");
            // 'a', '.' and 'b' are refused, leaving "123".
            Assert.Equal("123", edit.Text);
            Assert.True(handled['a']);
            Assert.False(handled['3']);
            Type(edit.Controls[0], "\b");
            Assert.Equal("12", edit.Text);
        }
    }

    [Fact]
    public void HostPropertiesReachTheBox()
    {
        using (var form = Host(out var edit, out _))
        {
            edit.MaxLength = 3;
            Type(edit.Controls[0], "1234");
            Assert.Equal("123", edit.Text);
            edit.ReadOnly = true;
            // With ReadOnly set, neither the backspace nor the '5' changes the text.
            Type(edit.Controls[0], "\b5");
            Assert.Equal("123", edit.Text);
            edit.Text = "9";
            Assert.Equal("9", edit.Controls[0].Text);
        }
    }

    [Fact]
    public void TabStaysInTheFieldUntilCtrlTabInTheBox()
    {
        using (var form = Host(out var edit, out var next))
        {
            var box = edit.Controls[0];
            Tab(box, Keys.None);
            Assert.True(box.Focused);
            Tab(box, Keys.Control | Keys.Shift);
            // After Ctrl+Shift+Tab, a plain Tab still keeps focus in the box.
            Tab(box, Keys.None);
            Assert.True(box.Focused);
            Tab(box, Keys.Control);
            // Only after Ctrl+Tab does a plain Tab move focus on to the next TextBox.
            Tab(box, Keys.None);
            Assert.True(next.Focused);
        }
    }
}
