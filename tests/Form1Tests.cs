/*
 * Drives Form1 through reflection, the way a user would. Each test instance owns a fresh temp
 * folder of training songs, fills the form's private fields, clicks its buttons with PerformClick
 * and captures whatever Console.Out receives meanwhile. Two MIDI songs and a text file are written
 * with MidiBytes, so Learn meets both readable and unreadable files. The composed file is read
 * back with MidiBytes to check its ticks, pitches and lengths. One test calls MidiFile directly to
 * change the rhythm order between two Learn calls, and one raises the protected OnKeyPress on each
 * order box.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Music_Writer.Tests
{
    /// <summary>
    /// Learn and Compose through Form1 as a user drives them: a shown window (under Xvfb), its order
    /// boxes and Output destination filled in, and its Learn and Compose buttons clicked. The folder
    /// field is the one that Select Training Songs... sets.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        /// <summary>
        /// Created when the test class is constructed; xUnit builds a new instance for each test,
        /// so each test gets its own empty folder.
        /// </summary>
        readonly string songs = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose()
        {
            // Recursive, so the out subfolder and the composed song are deleted too.
            Directory.Delete(songs, true);
        }

        /// <summary>Every measure is a C major chord: C, E and G in octaves 5 and 6, as quarter and half notes.</summary>
        void WriteTrainingSongs()
        {
            // At 96 ticks per quarter a 4/4 measure is 384 ticks: C and E as quarters, then G as a
            // half; pitches 60, 64 and 67 all give octave 5 by pitch / 12.
            MidiBytes.Write(Path.Combine(songs, "a.mid"), 96, Enumerable.Range(0, 8).SelectMany(m => new[]
            {
                new MidiBytes.Note(m * 384, 96, 60), new MidiBytes.Note(m * 384 + 96, 96, 64), new MidiBytes.Note(m * 384 + 192, 192, 67),
            }));
            // At 48 ticks per quarter a measure is 192 ticks: C at pitch 72 (octave 6) as a half,
            // then E and G as quarters.
            MidiBytes.Write(Path.Combine(songs, "b.mid"), 48, Enumerable.Range(0, 6).SelectMany(m => new[]
            {
                new MidiBytes.Note(m * 192, 96, 72), new MidiBytes.Note(m * 192 + 96, 48, 64), new MidiBytes.Note(m * 192 + 144, 48, 67),
            }));
            // Sits in the training folder so Learn meets a file it cannot load.
            File.WriteAllText(Path.Combine(songs, "notes.txt"), "not a song");
        }

        /// <summary>
        /// Reads a private instance field; a wrong name makes GetField return null and the call
        /// throw.
        /// </summary>
        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>
        /// Returns everything written to Console.Out while the action runs; the finally restores
        /// the original writer even when the action throws, so later tests still write to the
        /// console.
        /// </summary>
        static string Logged(Action action)
        {
            TextWriter console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }

        Form1 ShownForm(string destination)
        {
            var form = new Form1();
            form.Show();
            // Sets the private folder field that Select Training Songs... would set, pointing it
            // at this test's song folder.
            typeof(Form1).GetField("folder", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(form, songs);
            Field<TextBox>(form, "textBoxOut").Text = destination;
            return form;
        }

        [Fact]
        public void LearnThenComposeWritesTwelveMeasuresThatFollowTheTrainingSongs()
        {
            WriteTrainingSongs();
            string destination = Path.Combine(songs, "out", "song.mid");
            // The out subfolder is created here, so only the song file itself is left for Compose
            // to write.
            Directory.CreateDirectory(Path.GetDirectoryName(destination));
            string log;
            using (Form1 form = ShownForm(destination))
            {
                // Orders are entered as text in the combo boxes.
                Field<ComboBox>(form, "comboBoxRhythm").Text = "10";
                Field<ComboBox>(form, "comboBoxPitch").Text = "1";
                Field<ComboBox>(form, "comboBoxOctave").Text = "4";
                log = Logged(() =>
                {
                    Field<Button>(form, "buttonLearn").PerformClick();
                    Field<Button>(form, "buttonCompose").PerformClick();
                });
                // The empty Chord box keeps the default order.
                Assert.Equal(3, Field<int>(Field<MidiFile>(form, "midi"), "chordChainOrder"));
            }

            // notes.txt must be reported as unloadable, while neither error phrase below may
            // appear.
            Assert.Contains("Error loading the file:", log);
            Assert.DoesNotContain("error code", log);
            Assert.DoesNotContain("Error state", log);
            int ppqn;
            var notes = MidiBytes.Read(destination, out ppqn);
            Assert.Equal(48, ppqn);
            Assert.NotEmpty(notes);
            foreach (MidiBytes.Note note in notes)
            {
                // Twelve measures of four quarters at 48 ticks: 12 * 4 * 48 - 1 = 2303 is the last
                // tick allowed.
                Assert.InRange(note.Time, 0, 12 * 4 * 48 - 1);
                // C, E and G, in octaves 5 and 6, are the only pitch classes and octaves in the
                // training songs.
                Assert.Contains(note.Pitch % 12, new[] { 0, 4, 7 });
                Assert.Contains(note.Pitch / 12, new[] { 5, 6 });
                // At 48 ticks per quarter these are the quarter and half notes that a.mid (at 96)
                // and b.mid both use.
                Assert.Contains(note.Length, new[] { 48, 96 });
            }
        }

        [Fact]
        public void ComposeToAnEmptyDestinationLogsTheErrorAndWritesNothing()
        {
            WriteTrainingSongs();
            using (Form1 form = ShownForm(""))
            {
                string log = Logged(() =>
                {
                    Field<Button>(form, "buttonLearn").PerformClick();
                    Field<Button>(form, "buttonCompose").PerformClick();
                });
                // An empty Output box must be logged rather than thrown.
                Assert.Contains("error code", log);
            }
            // Still only a.mid, b.mid and notes.txt, so no song file was written.
            Assert.Equal(3, Directory.GetFileSystemEntries(songs).Length);
        }

        [Fact]
        public void LearnBeforeAFolderIsChosenAndComposeBeforeLearnAreLoggedNotCrashes()
        {
            // A form with no folder and no training: both buttons must log a message instead of
            // throwing.
            using (var form = new Form1())
            {
                form.Show();
                string log = Logged(() =>
                {
                    Field<Button>(form, "buttonLearn").PerformClick();
                    Field<Button>(form, "buttonCompose").PerformClick();
                });
                Assert.Contains("Select Training Songs first", log);
                Assert.Contains("Learn must run first", log);
            }
        }

        [Fact]
        public void AnOrderSetAfterLearnKeepsTheOrderTheChainsWereSizedFor()
        {
            WriteTrainingSongs();
            string destination = Path.Combine(songs, "song.mid");
            var midi = new MidiFile(songs, destination);
            string log = Logged(() =>
            {
                // The first Learn runs at the default orders; the second runs after the rhythm
                // order changes to 10.
                midi.Learn();
                midi.RhythmChainOrder = 10;
                midi.Learn();
                midi.ProduceSong(48, 12);
            });

            Assert.DoesNotContain("Error state", log);
            Assert.True(File.Exists(destination));
        }

        [Fact]
        public void EveryOrderBoxSwallowsTypedKeys()
        {
            using (Form1 form = ShownForm(""))
            {
                // OnKeyPress is protected on Control, so it is invoked through reflection to raise
                // KeyPress as typing would.
                MethodInfo onKeyPress = typeof(Control).GetMethod("OnKeyPress", BindingFlags.NonPublic | BindingFlags.Instance);
                foreach (string box in new[] { "comboBoxChord", "comboBoxRhythm", "comboBoxPitch", "comboBoxOctave" })
                {
                    var press = new KeyPressEventArgs('7');
                    onKeyPress.Invoke(Field<ComboBox>(form, box), new object[] { press });
                    // Handled must be true for each box; the box name labels any failure.
                    Assert.True(press.Handled, box);
                }
            }
        }
    }
}
