// Shows a form with a few of the library's controls: a titled panel holding a flat text box and a
// check combo box loaded from an enum's descriptions, and a colour progress bar that fills up.
// An optional argument closes the form after that many seconds.
using System;
using System.Drawing;
using System.Windows.Forms;
using Nordator.Utilities;
using Nordator.Utilities.UI;

enum Extras
{
    [EnumDescription("Ar condicionado")]
    ArCondicionado = 1,
    [EnumDescription("Vidros eléctricos")]
    VidrosElectricos = 2,
    [EnumDescription("Tecto de abrir")]
    TectoDeAbrir = 4,
    [EnumDescription("Sensores de estacionamento")]
    Sensores = 8
}

class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        var form = new Form { Text = "Nordator.Utilities", ClientSize = new Size(360, 160), StartPosition = FormStartPosition.CenterScreen };

        var panel = new TitledPanel { TitleText = "Encomenda", Location = new Point(10, 10), Size = new Size(340, 100), Padding = new Padding(6) };
        var name = new FlatTextBox { Placeholder = "Nome do cliente", Location = new Point(8, 30), Width = 320 };
        var extras = new FlatCheckComboBox { Location = new Point(8, 62), Width = 320 };
        panel.Controls.Add(name);
        panel.Controls.Add(extras);

        var progress = new ColorProgressBar { Location = new Point(10, 125), Size = new Size(340, 20), ShowValue = ColorProgressBar.eShowPercentageValue.LabelRight };
        progress.AddBarColor(40, Color.OrangeRed);
        progress.AddBarColor(80, Color.Gold);
        progress.AddBarColor(100, Color.LimeGreen);

        form.Controls.Add(panel);
        form.Controls.Add(progress);

        EnumDescription.LoadControl(extras, typeof(Extras));
        extras.SetCheckedValues(new[] { (int)Extras.ArCondicionado, (int)Extras.TectoDeAbrir }, true);

        var timer = new Timer { Interval = 100 };
        timer.Tick += (s, e) => progress.Value = progress.Value + 2;
        timer.Start();

        if (args.Length > 0)
        {
            var close = new Timer { Interval = int.Parse(args[0]) * 1000 };
            close.Tick += (s, e) => form.Close();
            close.Start();
        }
        Application.Run(form);
    }
}
