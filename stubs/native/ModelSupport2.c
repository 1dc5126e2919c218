/* Stand-in for the engine's native ModelSupport2.dll (can't be had here): as libModelSupport2.so beside the
   assemblies, where Mono finds it for "ModelSupport2.dll". It finds the result processing configuration file and
   reads expected type versions from the engine's type files (the engine stand-in's XML sequence files). Property
   objects come as COM pointers; the engine stand-in registers the calls that work on them (RegisterEngineCallbacks).
   The configuration file holds ConfigurationSets: an array of sets {Name, GUID, Configurations: an array of
   {Name, GUID, SequenceFile, Options}}. Legacy option files are INI files: [Type] Name, Version; [Options] one
   "lookup = value" line per value (strings quoted, True/False, numbers). */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define RESULT_SUCCESS 0
#define RESULT_BUFFER_TOO_SMALL -17300
#define RESULT_FILE_ERROR -17001
#define RESULT_NOT_AVAILABLE -17002
#define RESULT_ENGINE_ERROR -17000
#define RESULT_TYPE_VERSION -17308
#define ERR_LEN 8192

static void engine_home(char *out, size_t size)
{
	const char *home = getenv("EDITOR_ENGINE_HOME");
	if (home && *home)
		snprintf(out, size, "%s", home);
	else
		snprintf(out, size, "%s/.editor-engine", getenv("HOME") ? getenv("HOME") : ".");
}

static int copy_out(const char *value, char *buffer, int *size, char *errMsg)
{
	int needed = (int)strlen(value) + 1;
	if (needed > *size)
	{
		snprintf(errMsg, ERR_LEN, "The buffer holds %d characters; %d are needed.", *size, needed);
		*size = needed;
		return RESULT_BUFFER_TOO_SMALL;
	}
	memcpy(buffer, value, needed);
	return RESULT_SUCCESS;
}

static int not_available(char *errMsg, const char *call)
{
	snprintf(errMsg, ERR_LEN, "%s needs the engine's property objects: the engine has not registered its calls.", call);
	return RESULT_NOT_AVAILABLE;
}

int GetResultProcessingConfigurationFilePathNoEngine(char *filePath, char *errMsg)
{
	char home[4096], path[8192];
	engine_home(home, sizeof home);
	snprintf(path, sizeof path, "%s/Cfg/ResultProcessing.cfg", home);
	errMsg[0] = 0;
	if (strlen(path) >= 260)
	{
		snprintf(errMsg, ERR_LEN, "The path '%s' is longer than 259 characters.", path);
		return RESULT_BUFFER_TOO_SMALL;
	}
	strcpy(filePath, path);
	return RESULT_SUCCESS;
}

static char *read_file(const char *path)
{
	FILE *f = fopen(path, "rb");
	long length;
	char *text;
	if (!f)
		return NULL;
	fseek(f, 0, SEEK_END);
	length = ftell(f);
	fseek(f, 0, SEEK_SET);
	text = malloc(length + 1);
	if (text && fread(text, 1, length, f) != (size_t)length)
	{
		free(text);
		text = NULL;
	}
	if (text)
		text[length] = 0;
	fclose(f);
	return text;
}

/* Type names by OptionsType (UNKNOWN, REPORT, DATABASE, OFFLINE_RESULTS). */
static const char *options_type_name(int type)
{
	switch (type)
	{
	case 1: return "ReportOptions";
	case 2: return "DatabaseOptions";
	case 3: return "OfflineResultsOptions";
	default: return NULL;
	}
}

/* The version attribute of <Prop name="TYPE" ...> in the file's <Types>; the file is found as given, else under
   $EDITOR_ENGINE_HOME/Components/Models. */
int GetExpectedTypeVersionWithSizeIDispatch(const char *typeVersionFileName, int type, char *expected, int *expectedSize, char *errMsg)
{
	char path[8192], home[4096], pattern[256], version[256];
	const char *typeName = options_type_name(type), *tag, *end, *attr;
	char *text = read_file(typeVersionFileName);
	size_t length;
	int status;
	errMsg[0] = 0;
	if (!typeName)
	{
		snprintf(errMsg, ERR_LEN, "Unknown options type %d.", type);
		return RESULT_FILE_ERROR;
	}
	if (!text)
	{
		engine_home(home, sizeof home);
		snprintf(path, sizeof path, "%s/Components/Models/%s", home, typeVersionFileName);
		text = read_file(path);
	}
	if (!text)
	{
		snprintf(errMsg, ERR_LEN, "The type file '%s' can't be read.", typeVersionFileName);
		return RESULT_FILE_ERROR;
	}
	snprintf(pattern, sizeof pattern, "<Prop name=\"%s\"", typeName);
	tag = strstr(text, pattern);
	end = tag ? strchr(tag, '>') : NULL;
	attr = tag ? strstr(tag, " version=\"") : NULL;
	if (!tag || !end || !attr || attr > end)
	{
		snprintf(errMsg, ERR_LEN, "The type file '%s' has no version of type '%s'.", typeVersionFileName, typeName);
		free(text);
		return RESULT_FILE_ERROR;
	}
	attr += strlen(" version=\"");
	length = strcspn(attr, "\"");
	if (length >= sizeof version)
		length = sizeof version - 1;
	memcpy(version, attr, length);
	version[length] = 0;
	free(text);
	status = copy_out(version, expected, expectedSize, errMsg);
	return status;
}

/* The engine's calls on property objects (lookups as the engine's lookup strings; values as text). Kinds: 0 missing,
   1 string, 2 number, 3 boolean, 4 container, 5 other. Objects given back hold a reference the receiver releases. */
typedef struct
{
	void *(*read_file)(const char *path, const char *lookup);
	int (*write_file)(const char *path, const char *lookup, void *obj);
	void *(*get_obj)(void *obj, const char *lookup);
	int (*set_obj)(void *obj, const char *lookup, void *value);
	void *(*new_obj)(int asArray, const char *typeName);
	int (*get_val)(void *obj, const char *lookup, char *text, int size);
	int (*set_val)(void *obj, const char *lookup, int kind, const char *text);
	int (*count)(void *obj);
	int (*sub_name)(void *obj, int index, char *name, int size);
	int (*insert_element)(void *array, int index);
	int (*type_info)(void *obj, char *name, char *version, int size);
	int (*last_error)(char *text, int size);
} EngineCalls;

static EngineCalls engine;
static int registered;

void RegisterEngineCallbacks(const EngineCalls *calls)
{
	engine = *calls;
	registered = 1;
}

static void release(void *obj)
{
	if (obj)
		((long (*)(void *))(*(void ***)obj)[2])(obj);
}

static int engine_error(char *errMsg, const char *what)
{
	char reason[4096] = "";
	engine.last_error(reason, sizeof reason);
	snprintf(errMsg, ERR_LEN, "%s: %s", what, reason);
	return RESULT_ENGINE_ERROR;
}

static void cfg_path(const char *fileName, char *path, size_t size)
{
	char home[4096];
	engine_home(home, sizeof home);
	if (strchr(fileName, '/'))
		snprintf(path, size, "%s", fileName);
	else
		snprintf(path, size, "%s/Cfg/%s", home, fileName);
}

static void new_guid(char *guid)
{
	unsigned char b[16];
	FILE *f = fopen("/dev/urandom", "rb");
	if (!f || fread(b, 1, 16, f) != 16)
		memset(b, 0, 16);
	if (f)
		fclose(f);
	sprintf(guid, "{%02X%02X%02X%02X-%02X%02X-%02X%02X-%02X%02X-%02X%02X%02X%02X%02X%02X}", b[0], b[1], b[2], b[3], b[4], b[5],
		b[6], b[7], b[8], b[9], b[10], b[11], b[12], b[13], b[14], b[15]);
}

/* The index of the element of array whose field equals value, or -1. */
static int find_element(void *array, const char *field, const char *value)
{
	char lookup[512], text[4096];
	int i, n = engine.count(array);
	for (i = 0; i < n; i++)
	{
		snprintf(lookup, sizeof lookup, "[%d].%s", i, field);
		if (engine.get_val(array, lookup, text, sizeof text) == 1 && strcmp(text, value) == 0)
			return i;
	}
	return -1;
}

/* Inserts an element {Name, GUID} into array at i (past the end: appends); a set gets an empty array of containers as
   its Configurations. Gives the element's index, -1 on failure. */
static int insert_named(void *array, int i, const char *name, int isSet)
{
	char lookup[512], guid[64];
	int n = engine.count(array);
	void *configurations;
	if (i < 0 || i > n)
		i = n;
	if (engine.insert_element(array, i) != 0)
		return -1;
	new_guid(guid);
	snprintf(lookup, sizeof lookup, "[%d].Name", i);
	engine.set_val(array, lookup, 1, name);
	snprintf(lookup, sizeof lookup, "[%d].GUID", i);
	engine.set_val(array, lookup, 1, guid);
	if (isSet)
	{
		configurations = engine.new_obj(1, "");
		snprintf(lookup, sizeof lookup, "[%d].Configurations", i);
		engine.set_obj(array, lookup, configurations);
		release(configurations);
	}
	return i;
}

static void *read_sets(const char *path)
{
	void *sets = engine.read_file(path, "ConfigurationSets");
	return sets ? sets : engine.new_obj(1, "");
}

int ReadResultProcessingConfigurationSetIDispatch(void **configurationSet, char *errMsg)
{
	char path[8192];
	errMsg[0] = 0;
	*configurationSet = NULL;
	if (!registered)
		return not_available(errMsg, "ReadResultProcessingConfigurationSet");
	cfg_path("ResultProcessing.cfg", path, sizeof path);
	*configurationSet = read_sets(path);
	return *configurationSet ? RESULT_SUCCESS : engine_error(errMsg, "ReadResultProcessingConfigurationSet");
}

/* The native configurations dialog can't be shown here: it answers as cancelled. */
int DisplayManageResultProcessingConfigurationsDialogBoxGetSelected(int readOnly, int *canceled, int *selectedIndex, char *errMsg)
{
	*canceled = 1;
	snprintf(errMsg, ERR_LEN, "The configurations dialog can't be shown here.");
	return RESULT_NOT_AVAILABLE;
}

/* Inserts a new set at index (past the end: appends) and saves the sets in the configuration file. */
int InsertConfigurationSetIDispatch(void *configurationSets, const char *name, int index, char *errMsg)
{
	char path[8192];
	errMsg[0] = 0;
	if (!registered)
		return not_available(errMsg, "InsertConfigurationSet");
	if (find_element(configurationSets, "Name", name) >= 0)
	{
		snprintf(errMsg, ERR_LEN, "A configuration set named '%s' exists.", name);
		return RESULT_FILE_ERROR;
	}
	cfg_path("ResultProcessing.cfg", path, sizeof path);
	if (insert_named(configurationSets, index, name, 1) < 0 || engine.write_file(path, "ConfigurationSets", configurationSets) != 0)
		return engine_error(errMsg, "InsertConfigurationSet");
	return RESULT_SUCCESS;
}

int ReadResultProcessingConfigurationIDispatch(const char *setName, const char *guid, void **configuration, int *found, char *errMsg)
{
	char path[8192], lookup[64];
	void *sets, *configurations = NULL;
	int set, index = -1;
	errMsg[0] = 0;
	*configuration = NULL;
	*found = 0;
	if (!registered)
		return not_available(errMsg, "ReadResultProcessingConfiguration");
	cfg_path("ResultProcessing.cfg", path, sizeof path);
	sets = read_sets(path);
	if (!sets)
		return engine_error(errMsg, "ReadResultProcessingConfiguration");
	set = find_element(sets, "Name", setName);
	if (set >= 0)
	{
		snprintf(lookup, sizeof lookup, "[%d].Configurations", set);
		configurations = engine.get_obj(sets, lookup);
		index = configurations ? find_element(configurations, "GUID", guid) : -1;
	}
	if (index >= 0)
	{
		snprintf(lookup, sizeof lookup, "[%d]", index);
		*configuration = engine.get_obj(configurations, lookup);
		*found = *configuration != NULL;
	}
	release(configurations);
	release(sets);
	return RESULT_SUCCESS;
}

int GetOptionsIDispatch(void *configuration, void **options, char *errMsg)
{
	errMsg[0] = 0;
	*options = NULL;
	if (!registered)
		return not_available(errMsg, "GetOptions");
	*options = engine.get_obj(configuration, "Options");
	if (!*options)
	{
		snprintf(errMsg, ERR_LEN, "The configuration has no options.");
		return RESULT_FILE_ERROR;
	}
	return RESULT_SUCCESS;
}

static int get_field(void *configuration, const char *field, char *value, int *size, char *errMsg)
{
	char text[8192];
	errMsg[0] = 0;
	if (!registered)
		return not_available(errMsg, field);
	if (engine.get_val(configuration, field, text, sizeof text) != 1)
	{
		snprintf(errMsg, ERR_LEN, "The configuration has no %s.", field);
		return RESULT_FILE_ERROR;
	}
	return copy_out(text, value, size, errMsg);
}

int GetSequenceFile(void *configuration, char *sequenceFile, int *size, char *errMsg) { return get_field(configuration, "SequenceFile", sequenceFile, size, errMsg); }
int GetGUID(void *configuration, char *guid, int *size, char *errMsg) { return get_field(configuration, "GUID", guid, size, errMsg); }
int GetName(void *configuration, char *name, int *size, char *errMsg) { return get_field(configuration, "Name", name, size, errMsg); }

/* Reads "lookup = value" lines of [Options] into a new object of the [Type] Name (a plain container if the engine
   doesn't know the type); with an expected version, the file's Version must match it. */
static int read_legacy(const char *path, const char *expectedTypeVersion, void **options, char *errMsg)
{
	char *text, *line, *next, *eq, *key, *value, *end, section[64] = "", typeName[256] = "", version[256] = "";
	int kind;
	errMsg[0] = 0;
	*options = NULL;
	if (!registered)
		return not_available(errMsg, "ReadLegacyOptions");
	text = read_file(path);
	if (!text)
	{
		snprintf(errMsg, ERR_LEN, "The file '%s' can't be read.", path);
		return RESULT_FILE_ERROR;
	}
	for (line = text; line; line = next)
	{
		next = strchr(line, '\n');
		if (next)
			*next++ = 0;
		line[strcspn(line, "\r")] = 0;
		while (*line == ' ' || *line == '\t')
			line++;
		if (*line == '[')
		{
			snprintf(section, sizeof section, "%.*s", (int)strcspn(line + 1, "]"), line + 1);
			continue;
		}
		eq = strchr(line, '=');
		if (!eq || *line == ';')
			continue;
		for (end = eq; end > line && (end[-1] == ' ' || end[-1] == '\t'); end--)
			;
		*end = 0;
		key = line;
		for (value = eq + 1; *value == ' ' || *value == '\t'; value++)
			;
		for (end = value + strlen(value); end > value && (end[-1] == ' ' || end[-1] == '\t'); end--)
			;
		*end = 0;
		if (strcmp(section, "Type") == 0)
		{
			if (strcmp(key, "Name") == 0)
				snprintf(typeName, sizeof typeName, "%s", value);
			else if (strcmp(key, "Version") == 0)
				snprintf(version, sizeof version, "%s", value);
			continue;
		}
		if (strcmp(section, "Options") != 0)
			continue;
		if (!*options)
		{
			if (expectedTypeVersion && strcmp(version, expectedTypeVersion) != 0)
			{
				snprintf(errMsg, ERR_LEN, "The options in '%s' are of version '%s' of type '%s'; version '%s' is expected.", path, version, typeName, expectedTypeVersion);
				free(text);
				return RESULT_TYPE_VERSION;
			}
			*options = engine.new_obj(0, typeName);
			if (!*options)
			{
				free(text);
				return engine_error(errMsg, "ReadLegacyOptions");
			}
		}
		if (*value == '"')
		{
			char *in = value + 1, *out = value;
			kind = 1;
			for (; *in && *in != '"'; in++)
			{
				if (*in == '\\' && in[1])
					in++, *in = *in == 'n' ? '\n' : *in;
				*out++ = *in;
			}
			*out = 0;
		}
		else
			kind = strcmp(value, "True") == 0 || strcmp(value, "False") == 0 ? 3 : 2;
		if (engine.set_val(*options, key, kind, value) != 0)
		{
			free(text);
			release(*options);
			*options = NULL;
			return engine_error(errMsg, "ReadLegacyOptions");
		}
	}
	free(text);
	if (!*options)
	{
		snprintf(errMsg, ERR_LEN, "The file '%s' has no [Options].", path);
		return RESULT_FILE_ERROR;
	}
	return RESULT_SUCCESS;
}

int ReadLegacyOptionsNoVersionCheckIDispatch(const char *path, void **options, char *errMsg) { return read_legacy(path, NULL, options, errMsg); }
int ReadLegacyOptionsIDispatch(const char *path, const char *expectedTypeVersion, void **options, char *errMsg) { return read_legacy(path, expectedTypeVersion, options, errMsg); }

static const char *sequence_file(int type)
{
	switch (type)
	{
	case 1: return "NI_ReportGenerator.seq";
	case 2: return "NI_DatabaseLogger.seq";
	case 3: return "NI_OfflineResultsGenerator.seq";
	default: return NULL;
	}
}

/* Stores options as the configuration named name of the set named setName (each made if missing) and saves the
   file; gives the configuration. */
int WriteModelPluginConfigurationIDispatch(const char *fileName, void *options, const char *setName, const char *name, int type, void **configuration, char *errMsg)
{
	char path[8192], lookup[512];
	void *sets, *configurations;
	int set, index, status = RESULT_SUCCESS;
	errMsg[0] = 0;
	*configuration = NULL;
	if (!registered)
		return not_available(errMsg, "WriteModelPluginConfiguration");
	if (!sequence_file(type))
	{
		snprintf(errMsg, ERR_LEN, "Unknown options type %d.", type);
		return RESULT_FILE_ERROR;
	}
	cfg_path(fileName, path, sizeof path);
	sets = read_sets(path);
	if (!sets)
		return engine_error(errMsg, "WriteModelPluginConfiguration");
	set = find_element(sets, "Name", setName);
	if (set < 0)
		set = insert_named(sets, -1, setName, 1);
	snprintf(lookup, sizeof lookup, "[%d].Configurations", set);
	configurations = engine.get_obj(sets, lookup);
	index = configurations ? find_element(configurations, "Name", name) : -1;
	if (configurations && index < 0)
	{
		index = insert_named(configurations, -1, name, 0);
		snprintf(lookup, sizeof lookup, "[%d].SequenceFile", index);
		engine.set_val(configurations, lookup, 1, sequence_file(type));
	}
	snprintf(lookup, sizeof lookup, "[%d].Options", index);
	if (index < 0 || engine.set_obj(configurations, lookup, options) != 0 || engine.write_file(path, "ConfigurationSets", sets) != 0)
		status = engine_error(errMsg, "WriteModelPluginConfiguration");
	else
	{
		snprintf(lookup, sizeof lookup, "[%d]", index);
		*configuration = engine.get_obj(configurations, lookup);
	}
	release(configurations);
	release(sets);
	return status;
}

static void write_values(FILE *f, void *obj, const char *prefix)
{
	char name[512], lookup[4096], text[8192];
	int i, kind;
	const char *c;
	for (i = 0; engine.sub_name(obj, i, name, sizeof name) > 0; i++)
	{
		snprintf(lookup, sizeof lookup, "%s%s%s", prefix, *prefix ? "." : "", name);
		kind = engine.get_val(obj, name, text, sizeof text);
		if (kind == 1)
		{
			fprintf(f, "%s = \"", lookup);
			for (c = text; *c; c++)
				if (*c == '"' || *c == '\\')
					fprintf(f, "\\%c", *c);
				else if (*c == '\n')
					fputs("\\n", f);
				else
					fputc(*c, f);
			fputs("\"\n", f);
		}
		else if (kind == 2 || kind == 3)
			fprintf(f, "%s = %s\n", lookup, text);
		else if (kind == 4)
		{
			void *sub = engine.get_obj(obj, name);
			write_values(f, sub, lookup);
			release(sub);
		}
	}
}

int WriteLegacyOptionsIDispatch(void *options, const char *path, char *errMsg)
{
	char typeName[256], version[256];
	FILE *f;
	errMsg[0] = 0;
	if (!registered)
		return not_available(errMsg, "WriteLegacyOptions");
	if (engine.type_info(options, typeName, version, sizeof typeName) != 0)
		return engine_error(errMsg, "WriteLegacyOptions");
	f = fopen(path, "w");
	if (!f)
	{
		snprintf(errMsg, ERR_LEN, "The file '%s' can't be written.", path);
		return RESULT_FILE_ERROR;
	}
	fprintf(f, "[Type]\nName = %s\nVersion = %s\n\n[Options]\n", typeName, version);
	write_values(f, options, "");
	fclose(f);
	return RESULT_SUCCESS;
}

/* For each set {Name, GUID, HasOfflineResultsConfiguration}. */
int GetConfigurationSetsInfoIDispatch(void *sets, void **info, char *errMsg)
{
	char lookup[512], text[4096];
	int i, n, offline;
	void *configurations;
	errMsg[0] = 0;
	*info = NULL;
	if (!registered)
		return not_available(errMsg, "GetConfigurationSetsInfo");
	*info = engine.new_obj(1, "");
	n = engine.count(sets);
	for (i = 0; *info && i < n; i++)
	{
		engine.insert_element(*info, i);
		snprintf(lookup, sizeof lookup, "[%d].Name", i);
		engine.get_val(sets, lookup, text, sizeof text);
		engine.set_val(*info, lookup, 1, text);
		snprintf(lookup, sizeof lookup, "[%d].GUID", i);
		engine.get_val(sets, lookup, text, sizeof text);
		engine.set_val(*info, lookup, 1, text);
		snprintf(lookup, sizeof lookup, "[%d].Configurations", i);
		configurations = engine.get_obj(sets, lookup);
		offline = configurations && find_element(configurations, "SequenceFile", sequence_file(3)) >= 0;
		release(configurations);
		snprintf(lookup, sizeof lookup, "[%d].HasOfflineResultsConfiguration", i);
		engine.set_val(*info, lookup, 3, offline ? "True" : "False");
	}
	return *info ? RESULT_SUCCESS : engine_error(errMsg, "GetConfigurationSetsInfo");
}

/* For each configuration of each set {ConfigSetName, ConfigSetGuid, ConfigName, ConfigGuid}. */
int GetConfigurationsInfoIDispatch(void *sets, void **info, char *errMsg)
{
	static const char *fields[4][2] = { { "ConfigSetName", "Name" }, { "ConfigSetGuid", "GUID" }, { "ConfigName", "Configurations[%d].Name" }, { "ConfigGuid", "Configurations[%d].GUID" } };
	char lookup[512], field[256], text[4096];
	int i, j, f, count = 0, n, configurations;
	errMsg[0] = 0;
	*info = NULL;
	if (!registered)
		return not_available(errMsg, "GetConfigurationsInfo");
	*info = engine.new_obj(1, "");
	n = engine.count(sets);
	for (i = 0; *info && i < n; i++)
	{
		void *list;
		snprintf(lookup, sizeof lookup, "[%d].Configurations", i);
		list = engine.get_obj(sets, lookup);
		configurations = list ? engine.count(list) : 0;
		release(list);
		for (j = 0; j < configurations; j++, count++)
		{
			engine.insert_element(*info, count);
			for (f = 0; f < 4; f++)
			{
				snprintf(field, sizeof field, fields[f][1], j);
				snprintf(lookup, sizeof lookup, "[%d].%s", i, field);
				engine.get_val(sets, lookup, text, sizeof text);
				snprintf(lookup, sizeof lookup, "[%d].%s", count, fields[f][0]);
				engine.set_val(*info, lookup, 1, text);
			}
		}
	}
	return *info ? RESULT_SUCCESS : engine_error(errMsg, "GetConfigurationsInfo");
}

int GetConfigurationIndexIDispatch(void *sets, const char *name, int *index, char *errMsg)
{
	errMsg[0] = 0;
	*index = -1;
	if (!registered)
		return not_available(errMsg, "GetConfigurationIndex");
	*index = find_element(sets, "Name", name);
	return RESULT_SUCCESS;
}
