/*
 * Holds a song as one list of notes per measure, a measure being TPQN*BPM ticks. A note is filed
 * under every measure it sounds in, so a measure's list also holds notes carried over from earlier
 * bars, and removal walks the same span. Notes compare by start time, so a list of them sorts into
 * playing order.
 */
using System;
using System.Collections.Generic;

namespace Music_Writer
{
    class SheetMusic
    {
        int TPQN = 48;
        int BPM = 4;
        List<Note>[] song;
        public struct Note : IComparable
        {
            public int id;
            public int time;
            public int channel;
            public int pitch;
            public int velocity;
            public int length;

            public int CompareTo(object other)
            {
                if (other is Note)
                {
                    Note otherNote = (Note)other;
                    // An earlier start sorts first; equal start times compare as equal.
                    return this.time - otherNote.time;
                }
                
                throw new ArgumentException("Object is not a Note");
            }
        };



        public SheetMusic(int songLength, int TPQNin, int BPMin)
        {
            Init(songLength, TPQNin, BPMin);
        }

        public SheetMusic(int songLength, int TPQNin)
        {
            Init(songLength, TPQNin, 4);
        }

        public SheetMusic(int songLength)
        {
            Init(songLength, 48, 4);
        }

        public SheetMusic()
        {
            Init(12, 48, 4);
        }

        void Init(int songLength, int TPQNin, int BPMin)
        {
            song = new List<Note>[songLength];
            for (int i = 0; i < songLength; i++)
            {
                song[i] = new List<Note>();
            }
            TPQN = TPQNin;
            BPM = BPMin;
        }

        public List<Note> Measure(int m)
        {
            return song[m];
        }

        public void AddNote(Note n)
        {
            // start is the measure the note begins in and end the number of further measures it
            // reaches. Example with 192-tick measures: time 180 and length 30 give start 0 and end
            // (29+180)/192 = 1, so the note goes into measures 1 and 0. The array needs a slot for
            // each of them.
            int start = n.time / (TPQN * BPM);
            int end = (n.length - 1 + n.time % (TPQN * BPM)) / (TPQN * BPM);
            for (int i = end; i > -1; i--)
            {
                song[start + i].Add(n);
            }
        }

        public void RemoveNote(Note n)
        {
            int start = n.time / (TPQN * BPM);
            int end = (n.length - 1 + n.time % (TPQN * BPM)) / (TPQN * BPM);
            for (int i = end; i > -1; i--)
            {
                // Note is a struct, so List.Remove matches the first entry with the same field
                // values.
                song[start + i].Remove(n);
            }
        }

        public Note FindByID(int id)
        {
            foreach (List<Note> notes in song)
            {
                foreach (Note note in notes)
                {
                    if (note.id == id)
                    {
                        return note;
                    }
                }
            }
            //If we are still here then we didn't find the note so there is an error!
            Console.WriteLine("ERROR: Note id {0} not found in the song.", id);
            // A missing id yields an all-zero Note, so RemoveNote(int) then tries to remove that
            // value from measure 0.
            return new Note();
        }

        public void RemoveNote(int id)
        {
            RemoveNote(FindByID(id));
        }


    }
}
