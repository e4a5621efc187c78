/*
 * Shows a ControlNumberEdit above a plain TextBox on a form and, once the form closes, writes the
 * edit's text to the console.
 */
using System;
using System.Windows.Forms;
using WindowsControlLibrary1;

static class Program
{
    [STAThread]
    static void Main()
    {
        var form = new Form { Text = "ControlNumberEdit example" };
        var edit = new ControlNumberEdit();
        form.Controls.Add(edit);
        form.Controls.Add(new TextBox { Top = 30 });
        form.FormClosed += (sender, e) => Console.WriteLine(edit.Text);
        Application.Run(form);
    }
}
