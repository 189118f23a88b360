using System;
using System.IO;
using Xunit;

namespace Music_Writer.Tests
{
    /// <summary>The rules that Learn and Compose rest on.</summary>
    public class RuleTests
    {
        static SheetMusic.Note Note(int time, int length, int pitch)
        {
            return new SheetMusic.Note { time = time, length = length, pitch = pitch };
        }

        [Fact]
        public void GetChordRootFindsTheRootOfMajorAndMinorTriads()
        {
            var song = new SheetMusic(2, 48);
            // C major struck at the first tick of the song, then D minor.
            foreach (int pitch in new[] { 60, 64, 67 })
            {
                song.AddNote(Note(0, 192, pitch));
            }
            foreach (int pitch in new[] { 62, 65, 69 })
            {
                song.AddNote(Note(192, 192, pitch));
            }

            Assert.Equal(0, Utilities.GetChordRoot(0, song));
            Assert.Equal(2, Utilities.GetChordRoot(1, song));
        }

        [Fact]
        public void ANoteAndARestOfTheSameLengthGetPairedCodesAndSignedLengths()
        {
            int note = Utilities.LengthToRhythym(48, 72, false);
            int rest = Utilities.LengthToRhythym(48, 72, true);

            Assert.Equal(rest + 1, note);
            Assert.Equal(1.5f, Utilities.RhythmToLength(note));
            Assert.Equal(-1.5f, Utilities.RhythmToLength(rest));
        }

        [Fact]
        public void ANoteAcrossABarlineSitsInBothMeasuresAndIsRemovedFromBoth()
        {
            var song = new SheetMusic(3, 48);
            song.AddNote(Note(180, 30, 60));

            Assert.Single(song.Measure(0));
            Assert.Single(song.Measure(1));
            Assert.Empty(song.Measure(2));

            // A note that fills the last measure ends on the song's last barline.
            song.AddNote(Note(384, 192, 64));
            song.RemoveNote(Note(180, 30, 60));
            song.RemoveNote(Note(384, 192, 64));
            Assert.All(new[] { 0, 1, 2 }, m => Assert.Empty(song.Measure(m)));
        }

        [Fact]
        public void MarkovChainGivesTrainedActionsFallsBackToOverallCountsAndIgnoresOutOfRangeInput()
        {
            // Order 2 over 4 actions: state 7 is the history 1,2 (digits action+1 in base 5).
            var chain = new MarkovChain(25, 4, 2);
            chain.Train(7, 3);
            chain.Train(25, 0);
            chain.Train(7, 4);

            Assert.Equal(3, chain.NextAction(7));
            // State 11 (history 2,1) was never trained.
            Assert.Equal(3, chain.NextAction(11));
            Assert.Equal(-1, chain.NextAction(25));

            // Print lists each trained state's counts, then its probabilities.
            chain.Train(7, 1);
            chain.Normalize();
            TextWriter console = Console.Out;
            var printed = new StringWriter();
            Console.SetOut(printed);
            chain.Print();
            Console.SetOut(console);
            Assert.Contains("0  1  0  1  ", printed.ToString());
            Assert.Contains("0  " + 0.5f + "  0  " + 0.5f + "  ", printed.ToString());
        }

        [Fact]
        public void AnOrderTenRhythmChainLearnsStatesAboveIntRange()
        {
            // Sized as MidiFile sizes the rhythm chain for order 10.
            var chain = new MarkovChain((long)System.Math.Pow(33, 10), 32, 10);
            long state = (long)System.Math.Pow(33, 9) * 5 + 7;
            chain.Train(state, 17);

            Assert.True(state > int.MaxValue);
            Assert.Equal(17, chain.NextAction(state));
        }
    }
}
