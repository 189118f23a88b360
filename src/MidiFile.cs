/*
 * Learns from MIDI files and composes one through a native MIDI file library reached by P/Invoke.
 * Learn loads every file in the chosen folder, groups its notes by 4/4 measure in a SheetMusic,
 * and trains four Markov chains: a chord root per measure, note and rest lengths, each note's
 * pitch relative to its measure's root, and octave. ProduceSong needs the chains that Learn
 * creates; it draws a root for each measure, then walks time drawing rhythm, pitch and octave with
 * the same state encoding and saves the notes to the destination path. Chain orders only count if
 * set before the first Learn on an instance.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.IO;


namespace Music_Writer
{
    class MidiFile
    {
        /// <summary>
        /// Every call after HP_Init takes the integer handle it returns; the code treats a return
        /// of HP_ERR_NONE as success.
        /// </summary>
        [DllImport("HP_midifile.dll", EntryPoint = "?HP_Init@@YAPAVMIDIFile@@XZ")]
        public static extern int HP_Init();

        [DllImport("HP_midifile.dll", EntryPoint = "?HP_Load@@YAIPAVMIDIFile@@PBD@Z")]
        public static extern int HP_Load(int hphandle, string path);

        [DllImport("HP_midifile.dll", EntryPoint = "?HP_Save@@YAIPAVMIDIFile@@PBDH@Z")]
        public static extern int HP_Save(int hphandle, string path, int format);

        [DllImport("HP_midifile.dll", EntryPoint = "?HP_Free@@YAIPAVMIDIFile@@@Z")]
        public static extern int HP_Free(int hphandle);

        [DllImport("HP_midifile.dll", EntryPoint = "?HP_ReadEvent@@YAIPAVMIDIFile@@PAH111@Z")]
        public unsafe static extern int HP_ReadEvent(int hphandle, int* id, int* chan, int* time, int* type);

        [DllImport("HP_midifile.dll", EntryPoint = "?HP_ReadNote@@YAIPAVMIDIFile@@HPAH1111@Z")]
        public unsafe static extern int HP_ReadNote(int hphandle, int id,int* time, int* chan, int* note, int* velocity, int* length);

        [DllImport("HP_midifile.dll", EntryPoint = "?HP_InsertNote@@YAIPAVMIDIFile@@HHHHH@Z")]
        public static extern int HP_InsertNote(int hphandle, int time, int length, int note, int chan, int velocity);

        [DllImport("HP_midifile.dll", EntryPoint = "?HP_ChangePPQN@@YAIPAVMIDIFile@@H@Z")]
        public static extern int HP_ChangePPQN(int hphandle, int ppqn);

        [DllImport("HP_midifile.dll", EntryPoint = "?HP_ReadPPQN@@YAIPAVMIDIFile@@PAH@Z")]
        unsafe public static extern int HP_ReadPPQN(int hphandle, int* ppqn);

        [DllImport("HP_midifile.dll", EntryPoint = "?HP_GetLastTime@@YAIPAVMIDIFile@@PAH@Z")]
        unsafe public static extern int HP_GetLastTime(int hphandle, int* ticks);



        /// <summary>
        /// Path that ProduceSong saves to; set by either constructor or the Dest setter.
        /// </summary>
        private string dest;

        /// <summary>
        /// Number of past actions each chain's state remembers; read when Learn first sizes the
        /// chains and at every state update.
        /// </summary>
        private int chordChainOrder = 3;
        private int rhythmChainOrder = 3;
        private int pitchChainOrder = 3;
        private int octaveChainOrder = 3;

        private FileInfo[] files;

        /// <summary>
        /// Set by the first Learn; after that the chains and their sizes stay fixed for this
        /// instance.
        /// </summary>
        private bool ChainsCreated = false;

        private MarkovChain ChordChain;
        private MarkovChain rhythmChain;
        private MarkovChain pitchChain;
        private MarkovChain octaveChain;

        #region Constructors

        public MidiFile(string path, string outfile)
        {
            // Every file directly inside the folder is taken, whatever its extension; subfolders
            // are not searched.
            DirectoryInfo dirInfo = new DirectoryInfo(path);
            files = dirInfo.GetFiles();
            dest = outfile;
        }

        public MidiFile(string path, string outfile, int INChordChainOrder, int INrhythmChainOrder, int INpitchChainOrder, int INoctaveChainOrder)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(path);
            files = dirInfo.GetFiles();
            dest = outfile;
            chordChainOrder = INChordChainOrder;
            rhythmChainOrder = INrhythmChainOrder;
            pitchChainOrder = INpitchChainOrder;
            octaveChainOrder = INoctaveChainOrder;
        }

        public int ChordChainOrder
        {
            set
            {
                if (!ChainsCreated)
                {
                    chordChainOrder = value;
                }
                Console.Write(chordChainOrder);
            }
        }
        public int RhythmChainOrder
        {
            set
            {
                if (!ChainsCreated)
                {
                    rhythmChainOrder = value;
                }
            }
        }
        public int PitchChainOrder
        {
            set
            {
                if (!ChainsCreated)
                {
                    pitchChainOrder = value;
                }
            }
        }
        public int OctaveChainOrder
        {
            set
            {
                if (!ChainsCreated)
                {
                    octaveChainOrder = value;
                }
            }
        }
        public string Dest
        {
            set
            {
                dest = value;
            }
        }

        #endregion

        enum HP_MIDIFILE
        {
            HP_ERR_NONE = 0,
            /// <summary>
            /// Event type that HP_ReadEvent reports for a note; Learn skips every other type.
            /// </summary>
            HP_NOTE = 512,
            HP_PPQN48 = 48,
            HP_PPQN72 = 72,
            HP_PPQN96 = 96,
            HP_PPQN120 = 120,
            HP_PPQN144 = 144,
            HP_PPQN168 = 168,
            HP_PPQN192 = 192,
            HP_PPQN216 = 216,
            HP_PPQN240 = 240,
            HP_PPQN360 = 360,
            HP_PPQN384 = 384,
            HP_PPQN480 = 480,
            HP_PPQN960 = 960,
            HP_PPQN1920 = 1920
        };


        /// <summary>
        /// Chain sizes come from a state encoding in which each past action is one digit stored as
        /// action+1 in base actions+1. Digit 0 means no history yet. With order 3, chords use 13^3
        /// = 2197 states. The chains are sized only once, so the order setters change nothing
        /// after the first Learn.
        /// </summary>
        public unsafe void Learn()
        {
            if (!ChainsCreated)
            {
                // Each state count is (actions+1)^order: 12 actions for chords and pitches, 32 for
                // rhythm and 11 for octave, plus one digit value for empty history.
                ChordChain = new MarkovChain((long)Math.Pow(13, chordChainOrder), 12, chordChainOrder);
                rhythmChain = new MarkovChain((long)Math.Pow(33, rhythmChainOrder), 32, rhythmChainOrder);
                pitchChain = new MarkovChain((long)Math.Pow(13, pitchChainOrder), 12, pitchChainOrder);
                octaveChain = new MarkovChain((long)Math.Pow(12, octaveChainOrder), 11, octaveChainOrder);
                ChainsCreated = true;
            }

            int errorCode;
            int hphandle;
            int ppqn;
            int songLength;
            SheetMusic song;
            SheetMusic.Note newNote;
            
            
            

            #region Learning
            //Learn the chord progression by looking at the first note of each measure

            foreach(FileInfo file in files)
            {
                // A file that fails to load is logged and skipped; other library errors are only
                // logged, and processing of the file goes on.
                errorCode = (int)HP_MIDIFILE.HP_ERR_NONE;
                hphandle = HP_Init();
                if (hphandle == 0)
                {
                    Console.WriteLine("Error initializing");
                }
                errorCode = HP_Load(hphandle, file.FullName);
                if (errorCode != (int)HP_MIDIFILE.HP_ERR_NONE)
                {
                    Console.WriteLine("Error loading the file: {0}", errorCode);
                    HP_Free(hphandle);
                    continue;
                }

                errorCode = HP_ReadPPQN(hphandle, &ppqn);
                if (errorCode != (int)HP_MIDIFILE.HP_ERR_NONE)
                {
                    Console.WriteLine("Error reading ppqn: {0}", errorCode);
                }

                errorCode = HP_GetLastTime(hphandle, &songLength);
                if (errorCode != (int)HP_MIDIFILE.HP_ERR_NONE)
                {
                    Console.WriteLine("Error getting song length: {0}", errorCode);
                }
                //ALWAYS ASSUMING IN 4/4!!!!!
                int MIDIId = 0;
                int MIDITime = 0;
                int MIDIChan = 0;
                int MIDIType = 0;
                // Measures are 4*ppqn ticks, rounded up so a final partial measure still gets a
                // slot. Example: ppqn 96 and a last time of 1000 ticks give ceil(1000/384) = 3
                // measures.
                int numberOfMeasures = (int)Math.Ceiling(((float)songLength) / (4 * ppqn));
                song = new SheetMusic(numberOfMeasures, ppqn);




                // Reads events until the library stops returning success; only note events are
                // copied into the song, their fields filled in place through pointers into the
                // local struct.
                while (HP_ReadEvent(hphandle, &MIDIId, &MIDIChan, &MIDITime, &MIDIType) == (int)HP_MIDIFILE.HP_ERR_NONE)
                {
                    if (MIDIType == (int)HP_MIDIFILE.HP_NOTE)
                    {
                        newNote = new SheetMusic.Note();
                        newNote.id = MIDIId;
                        HP_ReadNote(hphandle, MIDIId, &newNote.time, &newNote.channel, &newNote.pitch, &newNote.velocity, &newNote.length);
                        song.AddNote(newNote);
                    
                        

                    }



                }

                int[] chords = new int[numberOfMeasures];
                // Histories start empty for each file, so one song's end does not feed the next
                // song's start.
                long state = 0;
                for (int i = 0; i < numberOfMeasures; i++)
                {
                    chords[i] = Utilities.GetChordRoot(i, song);
                    ChordChain.Train(state, chords[i]);
                    // Drops the oldest digit, shifts the rest up and appends chord+1. Example with
                    // order 3: state 410 (digits 2,5,7) and chord 3 become 410 % 169 = 72, then
                    // 936, then 940 (digits 5,7,4).
                    state %= (long)Math.Pow(13, chordChainOrder - 1);
                    state *= 13;
                    state += chords[i] + 1;
                }
                ChordChain.Normalize();

                long rhythmState = 0;
                long pitchState = 0;
                long octaveState = 0;
                // End tick of the previous note in this file, used to find silence before the next
                // one.
                int lastNoteEnd = 0;

                for (int measure = 0; measure < numberOfMeasures; measure++)
                {
                    // Notes are walked measure by measure, in the order SortMeasure returns.
                    List<SheetMusic.Note> notes = Utilities.SortMeasure(song.Measure(measure));
                    foreach (SheetMusic.Note note in notes)
                    {
                        

                        int action = 0;
                        
                        //create silence if there is a gap between the last note and this note
                        //Also Gaps between notes are just usually avoided.
                        
                        if (note.time > lastNoteEnd)
                        {
                            // A gap becomes its own rest action in the rhythm chain, trained
                            // before the note; touching or overlapping notes add no rest.
                            action = Utilities.LengthToRhythym(ppqn, note.time - lastNoteEnd, true);
                            rhythmChain.Train(rhythmState, action);
                            rhythmState %= (long)Math.Pow(33, rhythmChainOrder - 1);
                            rhythmState *= 33;
                            rhythmState += action + 1;

                        }
                        
                        

                        action = Utilities.LengthToRhythym(ppqn, note.length, false);
                        rhythmChain.Train(rhythmState, action);
                        rhythmState %= (long)Math.Pow(33, rhythmChainOrder - 1);
                        rhythmState *= 33;
                        rhythmState += action + 1;
                        lastNoteEnd = note.time + note.length;


                        int pitchInwardMeasure = 0;
                        // Pitch is kept as the interval above the measure's chord root, wrapped
                        // into 0..11. Example: note 64 is class 4; with root 7, 4 - 7 = -3 becomes
                        // 9.
                        pitchInwardMeasure = note.pitch % 12 - chords[measure];
                        if (pitchInwardMeasure < 0)
                        {
                            pitchInwardMeasure += 12;
                        }
                        pitchChain.Train(pitchState, pitchInwardMeasure);
                        pitchState %= (long)Math.Pow(13, pitchChainOrder - 1);
                        pitchState *= 13;
                        pitchState += pitchInwardMeasure + 1;



                        int octave = 0;
                        octave = Utilities.Octave(note.pitch);
                        // Pitch and octave states advance only on notes, never on rests, and
                        // ProduceSong does the same.
                        octaveChain.Train(octaveState, octave);
                        octaveState %= (long)Math.Pow(12, octaveChainOrder - 1);
                        octaveState *= 12;
                        octaveState += octave + 1;
                    }

                }
                // The pitch and octave chains are not normalized here; their first NextAction does
                // it.
                rhythmChain.Normalize();

                // Each loaded file's handle is freed before the next file is opened.
                errorCode = HP_Free(hphandle);
                if (errorCode!= (int)HP_MIDIFILE.HP_ERR_NONE)
                {
                    Console.WriteLine("error code {0}", errorCode);
                }
            }
            #endregion


        }

        /// <summary>
        /// ppqn is ticks per quarter note and length the number of 4/4 measures; with 48 and 12 the
        /// song covers 48*4*12 = 2304 ticks.
        /// </summary>
        public void ProduceSong(int ppqn, int length)
        {
            int hphandle;
            hphandle = HP_Init();
            HP_ChangePPQN(hphandle, ppqn);

            int time = 0;
            int format = 0;

            
            // All chord roots are drawn up front, one per measure, so each note can look up the
            // root of the measure it starts in.
            int[] chords = new int[length];
            long state = 0;
            for (int i = 0; i < length; i++)
            {
                chords[i] = ChordChain.NextAction(state);
                state %= (long)Math.Pow(13, chordChainOrder - 1);
                state *= 13;
                state += chords[i] + 1;
            }


            #region Song Creation
            long rhythmState = 0;
            long pitchState = 0;
            long octaveState = 0;

            // Only a note's start is checked against the end, so the last note may run past it.
            while (time < ppqn * 4 * length) // For 4/4 time
            {
                int action = rhythmChain.NextAction(rhythmState);
                rhythmState %= (long)Math.Pow(33, rhythmChainOrder - 1);
                rhythmState *= 33;
                rhythmState += action + 1;
                // The length is in quarter notes, negative for a rest, and is scaled by ppqn to
                // ticks. Example: 0.5 at ppqn 48 is 24 ticks.
                float noteLength = Utilities.RhythmToLength(action);
                if (noteLength > 0)
                {
                    // time is below the song's end here, so this index stays within chords.
                    int currentMeasure = time / (ppqn * 4);
                    //create the note

                    int pitch;
                    // The drawn value is an interval above the measure's root, as in Learn, and is
                    // turned back into a pitch class below.
                    pitch = pitchChain.NextAction(pitchState);
                    pitchState %= (long)Math.Pow(13, pitchChainOrder - 1);
                    pitchState *= 13;
                    pitchState += pitch + 1;


                    //Change the root of the chord and find the pitch
                    pitch = (pitch + chords[currentMeasure]) % 12;

                    int octave = 0;
                    octave = octaveChain.NextAction(octaveState);
                    octaveState %= (long)Math.Pow(12, octaveChainOrder - 1);
                    octaveState *= 12;
                    octaveState += octave + 1;



                    // The MIDI note number is octave*12 plus the pitch class, an octave lower where
                    // that passes MIDI's highest note, 127. Notes go on channel 2 at velocity 127.
                    int noteNumber = octave * 12 + pitch;
                    // Example: octave 10 and pitch class 9 give 129, lowered to 117.
                    if (noteNumber > 127)
                    {
                        noteNumber -= 12;
                    }
                    HP_InsertNote(hphandle, time, (int)(noteLength * ppqn), noteNumber, 2, 127);
                    time += (int)(noteLength * ppqn);

                }
                else //if there is a rest
                {
                    // A rest only moves time on; the pitch and octave histories stay as they were.
                    time += (int)(-noteLength * ppqn);
                }

            }

            #endregion
            
            #region Cleanup

            int errorCode = (int)HP_MIDIFILE.HP_ERR_NONE;
            // Saved as a format 0 (single track) MIDI file.
            errorCode = HP_Save(hphandle, dest, format);
            if (errorCode != (int)HP_MIDIFILE.HP_ERR_NONE)
            {
                Console.WriteLine("error code {0}", errorCode);
            }

            
            // The handle is freed whether or not the save succeeded.
            errorCode = HP_Free(hphandle);
            if (errorCode != (int)HP_MIDIFILE.HP_ERR_NONE)
            {
                Console.WriteLine("error code {0}", errorCode);
            }

            #endregion
        }


    }
}
