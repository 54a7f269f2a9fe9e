// Tests of the GPIO, Software Trigger, DIO, About Device and About dialogs, and of the EEPROM, EDID,
// Trigger I/O and Cropping dialogs where no card of theirs is listed or selected. Each works a
// dialog through its own controls, on a stand-in card placed in a main window's device tree as
// MainForm_Load places it, and checks the result on the card.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Xunit;

namespace ViewCreatorPro.Tests
{
    public class DialogTests
    {
        // The driver stand-in's query of the triggers counted on an absolute port and of the
        // interval last configured there.
        [DllImport("DortevexRTV.dll")]
        private static extern int DortevexRTV_Stub_Get_Trigger(ushort port, out uint count, out ushort interval);

        /// <summary>
        /// A main window (not shown, so its own Load does not run) whose device tree holds the
        /// Local node and the card with its port nodes, named as MainForm_Load names them. The
        /// dialogs find it through MainForm.MainformHandle, which its constructor sets.
        /// </summary>
        private static MainForm MainWith(ViewDevice card, string kind)
        {
            MainForm main = new MainForm();
            TreeNode local = main.TreeViewDevice.Nodes.Add("Local", "Local");
            local.Tag = new ViewDevice();
            string name = card.v_DeviceName + "_Card0(" + kind + ")";
            TreeNode node = local.Nodes.Add(name, name);
            node.Tag = card;
            for (int i = 0; i < card.PORT_NUM_OF_DEVICE; i++)
            {
                node.Nodes.Add("Port" + i, "Port" + i).Tag = card;
            }
            return main;
        }

        private static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Runs the action and closes the first message box it shows. Returns that box's text, or
        /// null when none was shown. The text is read from Mono's own message box form.
        /// </summary>
        private static string MessageOf(Action action)
        {
            string text = null;
            Timer timer = new Timer();
            timer.Interval = 20;
            timer.Tick += delegate
            {
                foreach (Form open in Application.OpenForms)
                {
                    if (open.GetType().Name == "MessageBoxForm")
                    {
                        timer.Stop();
                        text = (string)open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(open);
                        open.Close();
                        break;
                    }
                }
            };
            timer.Start();
            action();
            timer.Dispose();
            return text;
        }

        /// <summary>
        /// Shows the dialog modally, as the Help menu does, runs the check once it is on screen
        /// and then clicks its OK button, which must end ShowDialog with OK.
        /// </summary>
        private static void ShowDialogAndCheck(Form dialog, Action check)
        {
            Exception failure = null;
            Timer timer = new Timer();
            timer.Interval = 20;
            timer.Tick += delegate
            {
                if (!dialog.Visible)
                    return;
                timer.Stop();
                try { check(); } catch (Exception e) { failure = e; }
                Find<Button>(dialog, "button_OK").PerformClick();
            };
            timer.Start();
            DialogResult result = dialog.ShowDialog();
            timer.Dispose();
            if (failure != null)
                throw failure;
            Assert.Equal(DialogResult.OK, result);
        }

        private static uint TriggerCount(ushort port)
        {
            uint count;
            ushort interval;
            Assert.Equal(0, DortevexRTV_Stub_Get_Trigger(port, out count, out interval));
            return count;
        }

        private static ushort TriggerInterval(ushort port)
        {
            uint count;
            ushort interval;
            Assert.Equal(0, DortevexRTV_Stub_Get_Trigger(port, out count, out interval));
            return interval;
        }

        /// <summary>
        /// Opens the dialog as its menu item does (new, then Show) over a main window holding the
        /// card, hands it to the work, and disposes of the dialog, the window and the card.
        /// </summary>
        private static void WithDialog<T>(ViewDevice card, string kind, Action<T> work) where T : Form, new()
        {
            try
            {
                using (MainForm main = MainWith(card, kind))
                using (T f = new T())
                {
                    f.Show();
                    work(f);
                }
            }
            finally
            {
                card.Dispose();
            }
        }

        [Fact]
        public void Gpio_OutputStatusSetOnAPortIsReadBackAsItsInput()
        {
            WithDialog<GPIO>(new RTV_WDM(0, 0), "WDM", f =>
            {
                Find<ComboBox>(f, "comboBox_port").SelectedIndex = 2;
                Find<TextBox>(f, "textBox_output").Text = "5";
                Find<Button>(f, "button_set").PerformClick();
                Find<Button>(f, "button_get").PerformClick();

                Assert.Equal("5", Find<TextBox>(f, "textBox_input").Text);
            });
        }

        [Fact]
        public void Gpio_StatusAbove255IsRefusedAndNotWritten()
        {
            WithDialog<GPIO>(new RTV_WDM(0, 0), "WDM", f =>
            {
                Find<ComboBox>(f, "comboBox_port").SelectedIndex = 1;
                Find<TextBox>(f, "textBox_output").Text = "7";
                Find<Button>(f, "button_set").PerformClick();

                Find<TextBox>(f, "textBox_output").Text = "256";
                Assert.Equal("Error value", MessageOf(() => Find<Button>(f, "button_set").PerformClick()));

                Find<Button>(f, "button_get").PerformClick();
                Assert.Equal("7", Find<TextBox>(f, "textBox_input").Text);
            });
        }

        [Fact]
        public void SoftwareTrigger_IntervalIsSetOnThePortAndStartFiresTheCheckedOnesOnly()
        {
            WithDialog<SoftwareTrigger>(new RTV_WDM(0, 0), "WDM", f =>
            {
                Find<ComboBox>(f, "comboBox_port").SelectedIndex = 3;
                Find<TextBox>(f, "textBox_interval").Text = "1234";
                Find<Button>(f, "button_set").PerformClick();
                Assert.Equal(1234, TriggerInterval(3));

                // The stand-in counts bit i of the start mask on port i.
                uint before1 = TriggerCount(1), before3 = TriggerCount(3);
                Find<CheckBox>(f, "checkBox_ch3").Checked = true;
                Find<Button>(f, "button_start").PerformClick();

                Assert.Equal(before3 + 1, TriggerCount(3));
                Assert.Equal(before1, TriggerCount(1));
            });
        }

        [Fact]
        public void SoftwareTrigger_IntervalAbove65535IsRefusedAndNotSet()
        {
            WithDialog<SoftwareTrigger>(new RTV_WDM(0, 0), "WDM", f =>
            {
                Find<ComboBox>(f, "comboBox_port").SelectedIndex = 2;
                Find<TextBox>(f, "textBox_interval").Text = "40";
                Find<Button>(f, "button_set").PerformClick();

                Find<TextBox>(f, "textBox_interval").Text = "65536";
                Assert.Equal("Error interval", MessageOf(() => Find<Button>(f, "button_set").PerformClick()));
                Assert.Equal(40, TriggerInterval(2));
            });
        }

        [Fact]
        public void Dio_OutputPinsWrittenAreReadBack()
        {
            WithDialog<HDV62_DIO>(new HDV62_DS(0), "DirectShow", f =>
            {
                Find<TextBox>(f, "textBox_StartPin").Text = "0";
                Find<TextBox>(f, "textBox_StopPin").Text = "3";
                Find<TextBox>(f, "textBox_Write").Text = "10";
                Find<Button>(f, "button_Write").PerformClick();
                Find<Button>(f, "button_ReadDOs").PerformClick();
                Find<Button>(f, "button_ReadPins").PerformClick();

                Assert.Equal("10", Find<TextBox>(f, "textBox_ReadDOs").Text);
                Assert.Equal("10", Find<TextBox>(f, "textBox_ReadPins").Text);
            });
        }

        [Fact]
        public void Dio_PinPastTheCardsLastIsRefusedAndNothingWritten()
        {
            WithDialog<HDV62_DIO>(new HDV62_DS(0), "DirectShow", f =>
            {
                Find<TextBox>(f, "textBox_StopPin").Text = "3";
                Find<TextBox>(f, "textBox_Write").Text = "6";
                Find<Button>(f, "button_Write").PerformClick();

                // The card has CHANNEL_NUM_OF_DIO = 4 pins, 0 to 3.
                Find<TextBox>(f, "textBox_StopPin").Text = "4";
                Find<TextBox>(f, "textBox_Write").Text = "9";
                Assert.Equal("Error : Pin out of range (0~3)", MessageOf(() => Find<Button>(f, "button_Write").PerformClick()));

                Find<TextBox>(f, "textBox_StopPin").Text = "3";
                Find<Button>(f, "button_ReadDOs").PerformClick();
                Assert.Equal("6", Find<TextBox>(f, "textBox_ReadDOs").Text);
            });
        }

        [Fact]
        public void AboutDevice_ListsTheSelectedCardsVersionsOneRowEach()
        {
            HDV62_DS card = new HDV62_DS(0);
            try
            {
                using (MainForm main = MainWith(card, "DirectShow"))
                using (About_Device f = new About_Device())
                {
                    // Selecting the card in the main window makes it current and opens its port.
                    card.SetPortIndex(1);
                    Assert.Equal(0, card.OpenPort());
                    main.CurrentDevice = card;

                    ShowDialogAndCheck(f, () =>
                    {
                        ListView list = Find<ListView>(f, "listView_info");
                        Assert.Equal(new[] { "Card ID", "Hardware Version", "Firmware Version", "Driver Version", "ViewCreatorPro" },
                                     Array.ConvertAll(ItemsOf(list), i => i.SubItems[0].Text));
                        // The stand-in card reports hardware version 1 of device 0x62 and driver 1.0.2.4.
                        Assert.Equal("1/62", list.Items[1].SubItems[1].Text);
                        Assert.Equal("1.0.2.4", list.Items[3].SubItems[1].Text);
                        Assert.Equal(MainForm.v_informationversion, list.Items[4].SubItems[1].Text);
                    });
                }
            }
            finally
            {
                card.Dispose();
            }
        }

        [Fact]
        public void About_ShowsTheProgramsNameAndVersion()
        {
            using (About f = new About())
            {
                ShowDialogAndCheck(f, () =>
                {
                    Assert.Equal("ViewCreatorPro", Find<Label>(f, "label_name").Text);
                    Assert.Equal("Version " + MainForm.v_informationversion, Find<Label>(f, "label_version").Text);
                });
            }
        }

        [Fact]
        public void DialogsOverATreeWithoutTheirCardsOpenAndTheirButtonsDoNothing()
        {
            using (MainForm main = new MainForm())
            {
                main.TreeViewDevice.Nodes.Add("Local", "Local").Tag = new ViewDevice();
                using (EEPROM f = new EEPROM())
                {
                    f.Show();
                    Find<Button>(f, "button_write").PerformClick();
                    Find<Button>(f, "button_read").PerformClick();
                    Assert.Equal("", Find<TextBox>(f, "textBox_valr").Text);
                }
                using (HDV62_TriggerIO f = new HDV62_TriggerIO())
                    f.Show();
                using (HDV62_Cropping f = new HDV62_Cropping())
                    f.Show();
            }
            // A card is listed, but it is no HDV62.
            WithDialog<EDID>(new RTV_WDM(0, 0), "WDM", f => Assert.Empty(Find<ComboBox>(f, "comboBox_card").Items));
            WithDialog<HDV62_TriggerIO>(new RTV_WDM(0, 0), "WDM", f => Assert.Empty(Find<ComboBox>(f, "comboBox_card").Items));
            WithDialog<HDV62_Cropping>(new RTV_WDM(0, 0), "WDM", f => Assert.Empty(Find<ComboBox>(f, "comboBox_card").Items));
        }

        [Fact]
        public void EepromClosedWithNoNodeSelectedInTheMainWindowClosesTheCardsPort()
        {
            HDV62_DS card = new HDV62_DS(0);
            card.SetPortIndex(1);
            Assert.Equal(0, card.OpenPort());
            WithDialog<EEPROM>(card, "DirectShow", f =>
            {
                f.Close();
                Assert.False(card.IsPortOpened(0));
            });
        }

        [Fact]
        public void CroppingRefusesAnEmptyFieldWithAMessage()
        {
            HDV62_DS card = new HDV62_DS(0);
            card.SetPortIndex(1);
            Assert.Equal(0, card.OpenPort());
            WithDialog<HDV62_Cropping>(card, "DirectShow", f =>
            {
                Find<TextBox>(f, "textBox_Width").Text = "";
                Assert.Equal("X, Y, Width and Height must be integers", MessageOf(() => Find<Button>(f, "button_OK").PerformClick()));
            });
        }

        private static ListViewItem[] ItemsOf(ListView list)
        {
            ListViewItem[] items = new ListViewItem[list.Items.Count];
            list.Items.CopyTo(items, 0);
            return items;
        }
    }
}
