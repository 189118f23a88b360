/*
 * Runs the program from one window: a training folder is picked first, Learn builds a fresh
 * MidiFile from it with the chosen chain orders and trains it, and Compose writes a song from the
 * trained chains to the output path. Clicks out of that order print a console message and return.
 */
using System;
using System.Windows.Forms;

namespace Music_Writer
{
    public partial class Form1 : Form
    {
        private string folder;


        /// <summary>
        /// Null until the first Learn; each Learn replaces it, so the chains are retrained from the
        /// whole folder and new order choices take effect.
        /// </summary>
        MidiFile midi;


        public Form1()
        {
            InitializeComponent();
        }

        private void buttonLearn_Click(object sender, EventArgs e)
        {
            if (folder == null)
            {
                Console.WriteLine("Select Training Songs first");
                return;
            }
            midi = new MidiFile(folder, textBoxOut.Text);
            // An empty box leaves that chain at MidiFile's default order of 3.
            if (comboBoxChord.Text != "")
            {
                midi.ChordChainOrder = Convert.ToInt32(comboBoxChord.Text);
            }
            if (comboBoxRhythm.Text != "")
            {
                midi.RhythmChainOrder = Convert.ToInt32(comboBoxRhythm.Text);
            }
            if (comboBoxPitch.Text != "")
            {
                midi.PitchChainOrder = Convert.ToInt32(comboBoxPitch.Text);
            }
            if (comboBoxOctave.Text != "")
            {
                midi.OctaveChainOrder = Convert.ToInt32(comboBoxOctave.Text);
            }
            midi.Learn();


        }

        private void buttonTrain_Click(object sender, EventArgs e)
        {
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                folder = folderBrowserDialog.SelectedPath;
            }
        }

        private void buttonCompose_Click(object sender, EventArgs e)
        {
            if (midi == null)
            {
                Console.WriteLine("Learn must run first");
                return;
            }
            midi.Dest = textBoxOut.Text;
            // 48 ticks per quarter note and 12 measures; the path is read again here, so it may
            // change after Learn.
            midi.ProduceSong(48, 12);
        }

        /// <summary>
        /// Shared by all four order boxes. They are drop-down lists and swallow keystrokes, so the
        /// text can only be empty or a listed value from 1 to 10, and Convert.ToInt32 always gets a
        /// number.
        /// </summary>
        private void comboBoxChord_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.Handled = true;
        }

    }
}
