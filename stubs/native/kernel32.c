/* Stand-in for the Windows profile (INI file) calls of kernel32.dll, which Mono on Linux lacks:
 * GetPrivateProfileString and WritePrivateProfileString as src/Win32Interop/WindowsFunction.cs declares them,
 * and the library loading calls the code makes, through dlopen.
 * Files are plain INI text ("[section]", "key=value"); backslashes in the path become slashes. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>
#include <dlfcn.h>

typedef struct { char *section, *key, *value; } Entry; /* key NULL: a section line */

static char *trim(char *s)
{
	char *end;
	while (isspace((unsigned char)*s)) s++;
	end = s + strlen(s);
	while (end > s && isspace((unsigned char)end[-1])) *--end = 0;
	return s;
}

static void unix_path(const char *path, char *out, size_t size)
{
	size_t i;
	for (i = 0; path[i] && i + 1 < size; i++)
		out[i] = path[i] == '\\' ? '/' : path[i];
	out[i] = 0;
}

/* Reads the file's sections and keys in order; returns their count. */
static int read_entries(const char *path, Entry **entries)
{
	char file[4096], line[8192], *section = NULL;
	int count = 0, capacity = 16;
	FILE *f;
	unix_path(path, file, sizeof file);
	*entries = malloc(capacity * sizeof(Entry));
	if (!(f = fopen(file, "r")))
		return 0;
	while (fgets(line, sizeof line, f))
	{
		char *text = trim(line), *eq;
		Entry e = { NULL, NULL, NULL };
		if (*text == '[' && strchr(text, ']'))
		{
			*strchr(text, ']') = 0;
			section = e.section = strdup(trim(text + 1));
		}
		else if (section && *text && *text != ';' && (eq = strchr(text, '=')))
		{
			*eq = 0;
			e.section = section;
			e.key = strdup(trim(text));
			e.value = strdup(trim(eq + 1));
		}
		else
			continue;
		if (count == capacity)
			*entries = realloc(*entries, (capacity *= 2) * sizeof(Entry));
		(*entries)[count++] = e;
	}
	fclose(f);
	return count;
}

/* Appends a name and its terminating zero to a double-zero-terminated list; returns 0 when it didn't fit. */
static int add_name(char *buffer, int size, int *used, const char *name)
{
	int length = (int)strlen(name);
	if (*used + length + 2 > size)
		return 0;
	memcpy(buffer + *used, name, length + 1);
	*used += length + 1;
	buffer[*used] = 0;
	return 1;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *buffer, int size, const char *path)
{
	Entry *entries;
	int count = read_entries(path, &entries), used = 0, i, truncated = 0;
	const char *value = def ? def : "";
	size_t length;
	if (size <= 0)
		return 0;
	buffer[0] = 0;
	if (!section || !key)
	{
		if (size < 2)
			return 0;
		buffer[1] = 0;
		for (i = 0; i < count && !truncated; i++)
			if (!section ? !entries[i].key : entries[i].key && !strcasecmp(entries[i].section, section))
				truncated = !add_name(buffer, size, &used, section ? entries[i].key : entries[i].section);
		return truncated ? size - 2 : used;
	}
	for (i = 0; i < count; i++)
		if (entries[i].key && !strcasecmp(entries[i].section, section) && !strcasecmp(entries[i].key, key))
			value = entries[i].value;
	length = strlen(value);
	/* A value in matching quotes is given without them. */
	if (value != def && length >= 2 && (value[0] == '"' || value[0] == '\'') && value[length - 1] == value[0])
		value++, length -= 2;
	if ((int)length > size - 1)
		length = size - 1;
	memcpy(buffer, value, length);
	buffer[length] = 0;
	return (int)length;
}

/* Sets a key (a NULL value deletes it; a NULL key deletes the section), creating the file or section as needed. */
int WritePrivateProfileString(const char *section, const char *key, const char *value, const char *path)
{
	char file[4096];
	Entry *entries;
	int count = read_entries(path, &entries), i, in_section = 0, written = 0, last = -1;
	FILE *f;
	if (!section)
		return 0;
	for (i = 0; i < count; i++)
		if (!strcasecmp(entries[i].section, section))
			last = i;
	unix_path(path, file, sizeof file);
	if (!(f = fopen(file, "w")))
		return 0;
	for (i = 0; i < count; i++)
	{
		in_section = !strcasecmp(entries[i].section, section);
		if (in_section && !key)
			continue;
		if (!entries[i].key)
			fprintf(f, "[%s]\n", entries[i].section);
		else if (in_section && !strcasecmp(entries[i].key, key))
		{
			if (value && !written)
				fprintf(f, "%s=%s\n", key, value);
			written = 1;
		}
		else
			fprintf(f, "%s=%s\n", entries[i].key, entries[i].value);
		if (i == last && key && value && !written)
			fprintf(f, "%s=%s\n", key, value), written = 1;
	}
	if (key && value && !written)
		fprintf(f, "[%s]\n%s=%s\n", section, key, value);
	fclose(f);
	return 1;
}

void *LoadLibrary(const char *fileName)
{
	return dlopen(fileName, RTLD_NOW);
}

int FreeLibrary(void *module)
{
	return module != 0 && dlclose(module) == 0;
}
