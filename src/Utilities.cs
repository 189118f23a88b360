using System;
using System.Collections.Generic;

namespace Music_Writer
{
    class Utilities
    {
        //
        // This method finds the octave by dividing by 12
        //
        public static int Octave(int val)
        {
            return (val / 12);
        }

        //
        //  This method takes a measure and finds the most prevalent chord
        //  It does this by summing the length of notes playing in each of the 12 pitch positions,
        //  then + 1 for each position where that position is used,
        //  then seeing which chord is represented most by the notes playing in the measure
        //
        public static int GetChordRoot(int m, SheetMusic music)
        {
            List<SheetMusic.Note> notes = music.Measure(m);
            // Index is pitch class 0-11 from pitch % 12; each slot sums the length of every note
            // of that class in the measure.
            int[] length = new int[12];
            int pos;
            foreach (SheetMusic.Note note in notes) //loops through the notes in the measure
            {
                // Assumes pitch is non-negative; a negative pitch would give a negative index and
                // throw.
                pos = (note.pitch % 12);
                length[pos] += note.length;
            }
            Dictionary<int, int> dict = new Dictionary<int, int>();

            for (int i = 0; i < 12; i++)
            {
                // Each total becomes a dictionary key, so equal totals are bumped up by one until
                // unique, e.g. two unused pitches both at 0 become 0 and 1. This skews totals
                // slightly and lets later pitches outrank earlier ones.
                while (dict.ContainsKey(length[i]))
                {
                    length[i] += 1;
                }
                dict.Add(length[i], i);
            }

            // After sorting, length[0..3] are the four largest totals, and dict maps each total
            // back to its pitch class. Only these four pitches are compared below.
            Array.Sort(length);
            Array.Reverse(length); //sorted in decending order

            //length[x] gives values of pitch that are being played, dictionary gives number of note that relates to that we know what the note is

            int[][] diff = new int[4][];

            for (int i = 0; i <= 3; i++)
            {
                diff[i] = new int[4];

                for (int j = 0; j <= 3; j++)
                {
                    if (i != j)
                    {
                        // Interval in semitones from pitch i up to pitch j, wrapped into 0-11,
                        // e.g. i = 9 and j = 4 gives -5, then 7.
                        diff[i][j] = ((dict[length[j]] - (dict[length[i]] % 12)));
                        if (diff[i][j] < 0)
                        {
                            diff[i][j] += 12; //making sure difference doesn't go below zero
                        }
                    }
                    else
                    {
                        // A pitch compared with itself is 0, which none of the patterns below
                        // contain, so it never counts as a match.
                        diff[i][j] = 0;
                    }
                }
            }

            //all relative notes found, can now compare these to chord patterns.
            //I am going to check if first note in each group is tonic, and if most common tonic of all notes is in chord too
            bool three;
            // Each block below tries the four top pitches in order of total length as a root and
            // returns the first one where at least two of the other three sit at an interval of
            // the pattern. Blocks are checked in order, so an earlier pattern wins over a later
            // one even when a later one fits more notes.
            for (int i = 0; i <= 3; i++)
            {
                three = false;
                for (int j = 0; j <= 3; j++) //look through array
                {
                    //Checking validity of data
                    //4 represents major thirds, 10 represents flat sevenths, 7 represents fifths
                    if (diff[i][j] == 4 || diff[i][j] == 10 || diff[i][j] == 7)
                    {

                        if (three)
                        {
                            return dict[length[i]] % 12;  //checks for valid chords and rootnote
                        }

                        three = true;
                    }
                }
            }

            for (int i = 0; i <= 3; i++)
            {
                three = false;
                for (int j = 0; j <= 3; j++) //look through array
                {
                    // Second pattern: 4, 7 or 11 semitones above the root.
                    if (diff[i][j] == 4 || diff[i][j] == 11 || diff[i][j] == 7) //major, maj 7, fifth
                    {

                        if (three)
                        {
                            return dict[length[i]] % 12;  
                        }

                        three = true;
                    }
                }
            }

            for (int i = 0; i <= 3; i++)
            {
                three = false;
                for (int j = 0; j <= 3; j++) //look through array
                {
                    // Third pattern: 3, 7 or 10.
                    if (diff[i][j] == 3 || diff[i][j] == 10 || diff[i][j] == 7)
                    {

                        if (three)
                        {
                            return dict[length[i]] % 12;  
                        }

                        three = true;
                    }
                }
            }

            for (int i = 0; i <= 3; i++)
            {
                three = false;
                for (int j = 0; j <= 3; j++) //look through array
                {
                    // Fourth pattern: 3, 6 or 10.
                    if (diff[i][j] == 3 || diff[i][j] == 10 || diff[i][j] == 6)
                    {

                        if (three)
                        {
                            return dict[length[i]] % 12;  
                        }

                        three = true;
                    }
                }
            }

            for (int i = 0; i <= 3; i++)
            {
                three = false;
                for (int j = 0; j <= 3; j++) //look through array
                {
                    // Fifth pattern: 3, 6 or 9.
                    if (diff[i][j] == 3 || diff[i][j] == 9 || diff[i][j] == 6)
                    {

                        if (three)
                        {
                            return dict[length[i]] % 12;  
                        }

                        three = true;
                    }
                }
            }

            for (int i = 0; i <= 3; i++)
            {
                three = false;
                for (int j = 0; j <= 3; j++) //look through array
                {
                    // Sixth pattern: 4, 7 or 9.
                    if (diff[i][j] == 4 || diff[i][j] == 7 || diff[i][j] == 9)
                    {

                        if (three)
                        {
                            return dict[length[i]] % 12;  
                        }

                        three = true;
                    }
                }
            }

            for (int i = 0; i <= 3; i++)
            {
                three = false;
                for (int j = 0; j <= 3; j++) //look through array
                {
                    // Patterns with four intervals still need only two matches, so they return the
                    // same roots as an earlier block except where the extra interval (2, 1 or 9)
                    // is one of the two.
                    if (diff[i][j] == 4 || diff[i][j] == 7 || diff[i][j] == 10 || diff[i][j] == 2)
                    {

                        if (three)
                        {
                            return dict[length[i]] % 12;  
                        }

                        three = true;
                    }
                }
            }

            for (int i = 0; i <= 3; i++)
            {
                three = false;
                for (int j = 0; j <= 3; j++) //look through array
                {
                    if (diff[i][j] == 4 || diff[i][j] == 7 || diff[i][j] == 10  || diff[i][j] == 1)
                    {

                        if (three)
                        {
                            return dict[length[i]] % 12;  
                        }

                        three = true;
                    }
                }
            }

            for (int i = 0; i <= 3; i++)
            {
                three = false;
                for (int j = 0; j <= 3; j++) //look through array
                {
                    if (diff[i][j] == 4 || diff[i][j] == 7 || diff[i][j] == 10 || diff[i][j] == 9)
                    {

                        if (three)
                        {
                            return dict[length[i]] % 12;  
                        }

                        three = true;
                    }
                }
            }
            //Default
            return dict[length[0]];
        }

        //
        // This method converts, since midi uses rhythm values represented by their position in the note array, this converts to length in PULSES
        // PPQN is pulses per quarter note, pulses is length in pulses, rest is rest or chord
        // gets different values since chord and rest rhythms can occupy same time slot
        //

        public static int LengthToRhythym(int PPQN, int pulses, bool rest)
        {
            // num is the length in quarter notes, e.g. PPQN 480 and pulses 720 give 1.5. PPQN of
            // zero divides a float by zero and gives infinity or NaN; infinity falls in the first
            // branch and NaN fails every test and lands in the last.
            float num = ((float)pulses / PPQN);

            // Each threshold sits roughly midway between two lengths listed in RhythmToLength, so
            // a length is rounded to the nearest code, e.g. 3.5 between 4 and 3. The comparisons
            // are strict, so a value exactly on a boundary takes the shorter code.
            if (num > 3.5f)
            {
                // Codes come in pairs: the even code is the rest and the odd code the note of the
                // same length, matching the negative and positive values in RhythmToLength.
                if (rest)
                {
                    return 0;
                }
                return 1;
            }
            else if (num > 2.5f)
            {
                if (rest)
                {
                    return 2;
                }
                return 3;
            }
            else if (num > 1.75f)
            {
                if (rest)
                {
                    return 4;
                }
                return 5;
            }
            else if (num > 1.41666f)
            {
                if (rest)
                {
                    return 6;
                }
                return 7;
            }
            else if (num > 1.16666f)
            {
                if (rest)
                {
                    return 8;
                }
                return 9;
            }
            else if (num > 0.875f)
            {
                if (rest)
                {
                    return 10;
                }
                return 11;
            }
            else if (num > 0.7083333f)
            {
                if (rest)
                {
                    return 12;
                }
                return 13;
            }
            else if (num > 0.5833333f)
            {
                if (rest)
                {
                    return 14;
                }
                return 15;
            }
            else if (num > 0.4375f)
            {
                if (rest)
                {
                    return 16;
                }
                return 17;
            }
            else if (num > 0.354166f)
            {
                if (rest)
                {
                    return 18;
                }
                return 19;
            }
            else if (num > 0.291666f)
            {
                if (rest)
                {
                    return 20;
                }
                return 21;
            }
            else if (num > 0.21875f)
            {
                if (rest)
                {
                    return 22;
                }
                return 23;
            }
            else if (num > 0.17708333f)
            {
                if (rest)
                {
                    return 24;
                }
                return 25;
            }
            else if (num > 0.145833f)
            {
                if (rest)
                {
                    return 26;
                }
                return 27;
            }
            else if (num > 0.104166f)
            {
                if (rest)
                {
                    return 28;
                }
                return 29;
            }
            else
            {
                if (rest)
                {
                    return 30;
                }
                return 31;
            }

        }

        //
        //To be used as a mapping from SM value to PG value
        //gets lengths from rhythm value, negative ones are rests
        //
        public static float RhythmToLength ( int value)
        {
            switch (value) {
                case 0:
                    return -4f;
                case 1:
                    return 4f;
                case 2:
                    return -3f;
                case 3:
                    return 3f;
                case 4:
                    return -2f;
                case 5:
                    return 2f;
                case 6:
                    return -1.5f;
                case 7:
                    return 1.5f;
                case 8:
                    return -1.33333f;
                case 9:
                    return 1.33333f;
                case 10:
                    return -1f;
                case 11:
                    return 1f;
                case 12:
                    return -0.75f;
                case 13:
                    return 0.75f;
                case 14:
                    return -0.66666f;
                case 15:
                    return 0.66666f;
                case 16:
                    return -0.5f;
                case 17:
                    return 0.5f;
                case 18:
                    return -0.375f;
                case 19:
                    return 0.375f;
                case 20:
                    return -0.33333f;
                case 21:
                    return 0.33333f;
                case 22:
                    return -0.25f;
                case 23:
                    return 0.25f;
                case 24:
                    return -0.1875f;
                case 25:
                    return 0.1875f;
                case 26:
                    return -0.16666f;
                case 27:
                    return 0.16666f;
                case 28:
                    return -0.125f;
                case 29:
                    return 0.125f;
                case 30:
                    return -0.083333f;
                case 31:
                    return 0.083333f;
                default:
                    return 1f;
            }
        }

        //
        // This method sorts a measure in place
        //
        public static List<SheetMusic.Note> SortMeasure(List<SheetMusic.Note> measure)
        {
            // Sorts the same list that was passed in, so the caller's list is changed and the
            // return value is that same object. The order comes from how SheetMusic.Note compares
            // itself; List.Sort is not stable, so notes that compare equal may swap.
            measure.Sort();


            return measure;
        }

    }
}
