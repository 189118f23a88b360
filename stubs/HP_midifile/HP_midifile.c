/*
 * Stand-in for HP_midifile.dll, the native Windows MIDI library that MidiFile.cs calls and that
 * can't be had here. It holds only the ten functions MidiFile.cs imports, and does the real reading
 * and writing of Standard MIDI Files by handing on to libsmf. The names are plain (HP_Init, ...):
 * Music_Writer.exe.config beside it maps each decorated Windows entry point to one of them.
 *
 * Every call returns 0 for no error, else one of the codes below. A handle is a small int, an
 * index into the table of open files; 0 is never a handle. A note is one event, of type HP_NOTE,
 * whose length is the ticks to its note-off; every other event reports its MIDI status byte as
 * its type.
 */
#include <stdlib.h>
#include <string.h>
#include <smf.h>

enum { HP_ERR_NONE, HP_ERR_HANDLE, HP_ERR_LOAD, HP_ERR_NO_EVENT, HP_ERR_NOT_NOTE, HP_ERR_RANGE, HP_ERR_SAVE };
enum { HP_NOTE = 512, MAX_FILES = 256 };

typedef struct { int time, chan, type, note, velocity, length; } hp_event;

typedef struct {
	smf_t *smf;
	hp_event *events; /* what HP_ReadEvent walks, built from smf when first needed */
	int indexed, count, next;
} hp_file;

static hp_file files[MAX_FILES + 1];

static hp_file *get(int h)
{
	return h > 0 && h <= MAX_FILES && files[h].smf ? &files[h] : NULL;
}

static void drop_index(hp_file *f)
{
	free(f->events);
	f->events = NULL;
	f->indexed = f->count = f->next = 0;
}

static int is_note_on(const smf_event_t *e)
{
	return e->midi_buffer_length == 3 && (e->midi_buffer[0] & 0xF0) == 0x90 && e->midi_buffer[2] > 0;
}

static int is_note_off(const smf_event_t *e)
{
	return e->midi_buffer_length == 3 && ((e->midi_buffer[0] & 0xF0) == 0x80 || (e->midi_buffer[0] & 0xF0) == 0x90) && !is_note_on(e);
}

/* Lists the file's events in time order; each note-on takes the first later note-off of its channel and pitch. */
static void build_index(hp_file *f)
{
	int total = 0, i, j, n = 0;
	smf_event_t *e, **all;
	char *paired;

	drop_index(f);
	for (i = 1; i <= f->smf->number_of_tracks; i++)
		total += smf_get_track_by_number(f->smf, i)->number_of_events;
	all = calloc(total + 1, sizeof *all);
	paired = calloc(total + 1, 1);
	f->events = calloc(total + 1, sizeof *f->events);
	smf_rewind(f->smf);
	for (i = 0; i < total && (e = smf_get_next_event(f->smf)) != NULL; i++)
		all[i] = e;
	total = i;
	for (i = 0; i < total; i++) {
		hp_event *out = &f->events[n];
		e = all[i];
		if (is_note_off(e))
			continue;
		out->time = e->time_pulses;
		out->type = e->midi_buffer[0];
		out->chan = e->midi_buffer[0] < 0xF0 ? e->midi_buffer[0] & 0x0F : 0;
		if (is_note_on(e)) {
			out->type = HP_NOTE;
			out->note = e->midi_buffer[1];
			out->velocity = e->midi_buffer[2];
			out->length = smf_get_length_pulses(f->smf) - e->time_pulses;
			for (j = i + 1; j < total; j++) {
				if (!paired[j] && is_note_off(all[j]) && (all[j]->midi_buffer[0] & 0x0F) == out->chan && all[j]->midi_buffer[1] == out->note) {
					paired[j] = 1;
					out->length = all[j]->time_pulses - e->time_pulses;
					break;
				}
			}
		}
		n++;
	}
	free(all);
	free(paired);
	f->count = n;
	f->indexed = 1;
}

int HP_Init(void)
{
	int h;
	for (h = 1; h <= MAX_FILES; h++) {
		if (!files[h].smf) {
			files[h].smf = smf_new();
			return files[h].smf ? h : 0;
		}
	}
	return 0;
}

int HP_Load(int h, const char *path)
{
	hp_file *f = get(h);
	smf_t *loaded;
	if (!f)
		return HP_ERR_HANDLE;
	if (!path || !(loaded = smf_load(path)))
		return HP_ERR_LOAD;
	smf_delete(f->smf);
	f->smf = loaded;
	drop_index(f);
	return HP_ERR_NONE;
}

int HP_Save(int h, const char *path, int format)
{
	hp_file *f = get(h);
	if (!f)
		return HP_ERR_HANDLE;
	if (f->smf->number_of_tracks == 0)
		smf_add_track(f->smf, smf_track_new());
	if (!path || smf_set_format(f->smf, format) || smf_save(f->smf, path))
		return HP_ERR_SAVE;
	return HP_ERR_NONE;
}

int HP_Free(int h)
{
	hp_file *f = get(h);
	if (!f)
		return HP_ERR_HANDLE;
	drop_index(f);
	smf_delete(f->smf);
	f->smf = NULL;
	return HP_ERR_NONE;
}

static hp_file *get_indexed(int h)
{
	hp_file *f = get(h);
	if (f && !f->indexed)
		build_index(f);
	return f;
}

int HP_ReadEvent(int h, int *id, int *chan, int *time, int *type)
{
	hp_file *f = get_indexed(h);
	hp_event *e;
	if (!f)
		return HP_ERR_HANDLE;
	if (f->next >= f->count)
		return HP_ERR_NO_EVENT;
	e = &f->events[f->next];
	*id = f->next++;
	*chan = e->chan;
	*time = e->time;
	*type = e->type;
	return HP_ERR_NONE;
}

int HP_ReadNote(int h, int id, int *time, int *chan, int *note, int *velocity, int *length)
{
	hp_file *f = get_indexed(h);
	hp_event *e;
	if (!f)
		return HP_ERR_HANDLE;
	if (id < 0 || id >= f->count || f->events[id].type != HP_NOTE)
		return HP_ERR_NOT_NOTE;
	e = &f->events[id];
	*time = e->time;
	*chan = e->chan;
	*note = e->note;
	*velocity = e->velocity;
	*length = e->length;
	return HP_ERR_NONE;
}

int HP_InsertNote(int h, int time, int length, int note, int chan, int velocity)
{
	hp_file *f = get(h);
	smf_track_t *track;
	if (!f)
		return HP_ERR_HANDLE;
	if (time < 0 || length < 0 || note < 0 || note > 127 || chan < 0 || chan > 15 || velocity < 1 || velocity > 127)
		return HP_ERR_RANGE;
	if (f->smf->number_of_tracks == 0)
		smf_add_track(f->smf, smf_track_new());
	track = smf_get_track_by_number(f->smf, 1);
	smf_track_add_event_pulses(track, smf_event_new_from_bytes(0x90 | chan, note, velocity), time);
	smf_track_add_event_pulses(track, smf_event_new_from_bytes(0x80 | chan, note, 0), time + length);
	drop_index(f);
	return HP_ERR_NONE;
}

int HP_ChangePPQN(int h, int ppqn)
{
	hp_file *f = get(h);
	if (!f)
		return HP_ERR_HANDLE;
	return smf_set_ppqn(f->smf, ppqn) ? HP_ERR_RANGE : HP_ERR_NONE;
}

int HP_ReadPPQN(int h, int *ppqn)
{
	hp_file *f = get(h);
	if (!f)
		return HP_ERR_HANDLE;
	*ppqn = f->smf->ppqn;
	return HP_ERR_NONE;
}

int HP_GetLastTime(int h, int *ticks)
{
	hp_file *f = get(h);
	if (!f)
		return HP_ERR_HANDLE;
	*ticks = smf_get_length_pulses(f->smf);
	return HP_ERR_NONE;
}
