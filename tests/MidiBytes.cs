/*
 * Turns a list of notes into a single-track file and back. Write makes each note a note-on and a
 * note-off, sorts the events by tick, writes them with variable-length delta times and wraps them
 * in the MThd and MTrk chunks. Read walks every chunk after the header, decoding delta times,
 * running status and meta events. It pairs each note-on with the next note-off of the same channel
 * and key.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Music_Writer.Tests
{
    /// <summary>
    /// Writes and reads format 0 Standard MIDI Files byte by byte, so the tests make their training
    /// songs and read the composed song without going through HP_midifile.
    /// </summary>
    static class MidiBytes
    {
        /// <summary>
        /// Time and Length are in ticks; Pitch is a MIDI key number.
        /// </summary>
        public struct Note
        {
            public int Time, Length, Pitch;
            public Note(int time, int length, int pitch) { Time = time; Length = length; Pitch = pitch; }
        }

        public static void Write(string path, int ppqn, IEnumerable<Note> notes)
        {
            // Note-offs sort before note-ons at the same tick.
            var events = notes.SelectMany(n => new[]
            {
                new { Time = n.Time, Order = 1, Bytes = new byte[] { 0x90, (byte)n.Pitch, 100 } },
                new { Time = n.Time + n.Length, Order = 0, Bytes = new byte[] { 0x80, (byte)n.Pitch, 0 } },
            }).OrderBy(e => e.Time).ThenBy(e => e.Order);
            // Each event is written as a delta from the previous event's tick, so the events must
            // already be sorted.
            var track = new List<byte>();
            int last = 0;
            foreach (var e in events)
            {
                WriteVariableLength(track, e.Time - last);
                track.AddRange(e.Bytes);
                last = e.Time;
            }
            // End-of-track meta event at delta 0.
            track.AddRange(new byte[] { 0, 0xFF, 0x2F, 0 });
            var file = new List<byte>(System.Text.Encoding.ASCII.GetBytes("MThd"));
            // Header length 6, format 0, one track, then the ticks per quarter as two big-endian
            // bytes.
            file.AddRange(new byte[] { 0, 0, 0, 6, 0, 0, 0, 1, (byte)(ppqn >> 8), (byte)ppqn });
            file.AddRange(System.Text.Encoding.ASCII.GetBytes("MTrk"));
            // Track length as four big-endian bytes.
            file.AddRange(new[] { (byte)(track.Count >> 24), (byte)(track.Count >> 16), (byte)(track.Count >> 8), (byte)track.Count });
            file.AddRange(track);
            File.WriteAllBytes(path, file.ToArray());
        }

        /// <summary>
        /// Seven bits per byte, most significant group first, with the top bit set on all but the
        /// last byte. For example, 200 pushes 0x48 and then 0x81, and the stack yields 0x81 0x48; 0
        /// gives the single byte 0.
        /// </summary>
        static void WriteVariableLength(List<byte> bytes, int value)
        {
            var groups = new Stack<byte>();
            groups.Push((byte)(value & 0x7F));
            while ((value >>= 7) > 0)
            {
                groups.Push((byte)((value & 0x7F) | 0x80));
            }
            bytes.AddRange(groups);
        }

        /// <summary>Returns the file's ticks per quarter note and its notes, each note-on paired with its note-off.</summary>
        public static List<Note> Read(string path, out int ppqn)
        {
            byte[] d = File.ReadAllBytes(path);
            // Bytes 12 and 13 of the 14-byte header hold the division.
            ppqn = (d[12] << 8) | d[13];
            var notes = new List<Note>();
            // Each chunk is an 8-byte type and length header plus its length; every chunk after
            // MThd is read as a track.
            for (int chunk = 14; chunk < d.Length; chunk += 8 + ReadInt(d, chunk + 4))
            {
                // The tick and the running status restart with each chunk.
                int i = chunk + 8, end = i + ReadInt(d, chunk + 4), time = 0, status = 0;
                var started = new Dictionary<int, int>();
                while (i < end)
                {
                    int delta = 0;
                    // Accumulates 7 bits per byte until a byte below 0x80 ends the delta.
                    do { delta = (delta << 7) | (d[i] & 0x7F); } while (d[i++] >= 0x80);
                    time += delta;
                    // A data byte here means running status, so the previous status is reused.
                    if (d[i] >= 0x80) status = d[i++];
                    // Meta event: skips the type byte, the one-byte length and that many data
                    // bytes.
                    if (status == 0xFF) { i += 2 + d[i + 1]; continue; }
                    // Channel and key are combined, so the same key on two channels is tracked
                    // separately.
                    int kind = status & 0xF0, key = ((status & 0x0F) << 8) | d[i];
                    // A note-on with velocity 0 falls through and ends the note like a note-off.
                    if (kind == 0x90 && d[i + 1] > 0) started[key] = time;
                    else if (kind == 0x80 || kind == 0x90)
                    {
                        notes.Add(new Note(started[key], time - started[key], d[i]));
                        started.Remove(key);
                    }
                    // Program change and channel pressure carry one data byte, and the others
                    // carry two.
                    i += kind == 0xC0 || kind == 0xD0 ? 1 : 2;
                }
            }
            return notes;
        }

        static int ReadInt(byte[] d, int at)
        {
            return (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3];
        }
    }
}
