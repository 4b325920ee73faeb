/*
 * Dialog that picks the stacked positions shown together. The caller sets the data root with
 * SetDatenpfad and the current position with SetCurrentPosition, then calls ShowDir, which lists
 * the root's subdirectories and loads that position's saved stack list. The user copies
 * directories into the right list with Hinzufügen and removes entries with Delete. OK writes the
 * list to STAPELPOS and closes, while Solo closes without writing. Afterwards the caller reads
 * iButton, iPositions, sPos and GetPos.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using System.IO;
using System.Diagnostics;

namespace _3DNet
{
    //---------------------------------------------------------------------------------------------
    // Programm 3DNet (Visualisierung von 3D Objekten im Raum)
    //---------------------------------------------------------------------------------------------
    public partial class Window1 : Window
    {
        const char CrLF = '\n';
        /// <summary>
        /// Set to 1 by Solo and 2 by OK; any other way of closing leaves its previous value,
        /// initially 0.
        /// </summary>
        public int iButton;
        /// <summary>
        /// Number of entries in sPos. sPos is used from index 1 with index 0 unused, so at most 10
        /// positions fit.
        /// </summary>
        public int iPositions;
        public int iEntries;
        private string myRoot;
        private string myDirName;
        private string firstPos;
        public string[] sPos = new string[11];

        public Window1()
        {
            InitializeComponent();
            this.KeyDown += new KeyEventHandler(FH_KeyDown2);
            TextBox1.KeyDown += new System.Windows.Input.KeyEventHandler(TextOnKeyDown);
        }

        //-----------------------------------------------------------------------------------------
        public void SetDatenpfad(string sPfad)
        {
            myRoot = sPfad;
        }

        //-----------------------------------------------------------------------------------------
        public void SetCurrentPosition(string sPos)
        {
            firstPos = sPos;
        }

        //-----------------------------------------------------------------------------------------
        // Alte Liste der Stapelpositionen einlesen
        //-----------------------------------------------------------------------------------------
        private void GetAlteListe(string sDirPos)
        {
            // STAPELPOS holds the count on its first line and one directory name on each following
            // line. A missing file leaves iEntries at 0.
            iEntries = 0;

            // myRoot is joined without a separator, so it must end with a backslash.
            string sPfad = myRoot + sDirPos + "\\STAPELPOS";

            if (File.Exists(sPfad))
            {
                string[] content2 = File.ReadAllLines(sPfad);
                iEntries = Int32.Parse(content2[0]);

                for (int k = 1; k <= iEntries; k++)
                {
                    sPos[k] = content2[k];
                }
            }
        }

        //-----------------------------------------------------------------------------------------
        public string GetPos()
        {
            return myDirName;
        }

        //-----------------------------------------------------------------------------------------
        public void ShowDir()
        {
            TextBox1.Text = myRoot;
            DirectoryInfo dir = new DirectoryInfo(myRoot);
            DirectoryInfo[] dirs = dir.GetDirectories();

            ListBox1.Items.Clear();

            for (int i = 0; i < dirs.Length; i++)
            {
                ListBox1.Items.Add(dirs[i].Name);
            }

            ListBox1.SelectedIndex = 0;
            // With nothing saved, the list starts with the current position's directory. OK saves
            // the list under its first entry, so the next ShowDir for that position reads it back.
            string sDir = "SDIR" + firstPos;
            ListBox2.Items.Clear();
            GetAlteListe(sDir);

            if (iEntries == 0)
            {
                ListBox2.Items.Add(sDir);
                iPositions = 1;
                sPos[iPositions] = sDir;
            }
            else
            {
                for (int k = 1; k <= iEntries; k++)
                {
                    ListBox2.Items.Add(sPos[k]);
                }

                iPositions = iEntries;
            }
        }

        //-----------------------------------------------------------------------------------------
        private void listBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ListBox1.SelectedItem != null)
            {
                // The chosen name is what Hinzufügen adds and what GetPos returns.
                myDirName = ListBox1.SelectedItem.ToString();
            }
        }

        //-----------------------------------------------------------------------------------------
        private void ButtonSoloClicked(object sender, EventArgs e)
        {
            iButton = 1;
            this.Close();
        }

        //-----------------------------------------------------------------------------------------
        private void ButtonAddClicked(object sender, EventArgs e)
        {
            // Nothing is added before a directory is chosen or once 10 positions are listed. The
            // same directory may be added more than once.
            if (myDirName != null && iPositions < sPos.Length - 1)
            {
                ListBox2.Items.Add(myDirName);
                iPositions++;
                sPos[iPositions] = myDirName;
            }
        }

        //-----------------------------------------------------------------------------------------
        private void ButtonHelpClicked(object sender, RoutedEventArgs e)
        {
            // Starts HTMLTEXT.EXE from the program directory with 3DPOS.HTM as argument, or
            // reports that the program is missing.
            string sPfad = AppDomain.CurrentDomain.BaseDirectory;
            sPfad += "HTMLTEXT.EXE";
            FileInfo myFileInfo = new FileInfo(sPfad);

            if (myFileInfo.Exists == false)
            {
                MessageBox.Show("Das Programm " + sPfad + " fehlt!");
                return;
            }

            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.FileName = sPfad;
            startInfo.Arguments = "3DPOS.HTM";
            Process.Start(startInfo)?.Dispose();
        }

        //-----------------------------------------------------------------------------------------
        private void ButtonOKClicked(object sender, RoutedEventArgs e)
        {
            iButton = 2;

            // Written into the first listed position's directory, replacing any earlier list
            // there.
            StreamWriter writer = new StreamWriter(myRoot + sPos[1] + "\\STAPELPOS");
            writer.WriteLine(iPositions);

            for (int k = 1; k <= iPositions; k++)
            {
                writer.WriteLine(sPos[k]);
            }

            writer.Close();
            Close();
        }

        //-----------------------------------------------------------------------------------------
        private void FH_KeyDown2(object sender, KeyEventArgs e)
        {
            string[] temp = new string[11];

            if (e.Key == Key.Delete && ListBox2.SelectedItems.Count > 0)
            {
                int iIndex = ListBox2.SelectedIndex;

                // SelectedIndex counts from 0 while sPos starts at 1.
                iIndex++;
                // The selected items are copied into temp starting at that slot. The rebuild below
                // drops every sPos entry whose temp slot was filled.
                ListBox2.SelectedItems.CopyTo(temp, iIndex);

                // The first entry is kept, as it names the directory whose STAPELPOS is written on
                // OK.
                if (iIndex != 1)
                {
                    //------------------------------------------------------
                    // Aenderung der Liste
                    //------------------------------------------------------
                    ListBox2.Items.Clear();
                    int j = 0;

                    // Kept entries are shifted down in place, and since j never exceeds k no
                    // unread entry is overwritten. Example: with three entries and the second
                    // deleted, temp[2] is set, entries 1 and 3 stay and iPositions becomes 2.
                    for (int k = 1; k <= iPositions; k++)
                    {
                        if (temp[k] == null)
                        {
                            ListBox2.Items.Add(sPos[k]);
                            j++;
                            sPos[j] = sPos[k];
                        }
                    }

                    iEntries = iPositions = j;
                }
            }

        }

        //-----------------------------------------------------------------------------------------
        // Eine Funktion, die ENTER behandelt
        //-----------------------------------------------------------------------------------------
        private void TextOnKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                //
                // Return key pressed. The ListBox value will be changed 
                //
                // Enter is handled once, though this handler is attached twice; a folder that
                // doesn't exist is reported and the listing kept.
                e.Handled = true;
                if (!Directory.Exists(TextBox1.Text))
                {
                    MessageBox.Show("Der Ordner " + TextBox1.Text + " fehlt!");
                    return;
                }
                myRoot = TextBox1.Text;
                ListBox2.Items.Clear();
                ShowDir();
            }
        }
    }

    //---------------------------------------------------------------------------------------------
    /// <summary>
    /// Provides application-specific behavior to supplement the default Application class.
    /// </summary>
    public partial class App : Application
    {
    }
}
