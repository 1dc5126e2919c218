/* Stand-in for the engine's native ModelSupport2.dll (can't be had here): as libModelSupport2.so beside the
   assemblies, where Mono finds it for "ModelSupport2.dll". It finds the result processing configuration file and
   reads expected type versions from the engine's type files (the engine stand-in's XML sequence files). The engine's
   property objects can't be reached from native code here: the calls that take or give them fail with an error. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define RESULT_SUCCESS 0
#define RESULT_BUFFER_TOO_SMALL -17300
#define RESULT_FILE_ERROR -17001
#define RESULT_NOT_AVAILABLE -17002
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
	snprintf(errMsg, ERR_LEN, "%s needs the engine's property objects, which native code can't reach here.", call);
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

/* The calls below take or give the engine's property objects (out arguments are left null). */
int ReadResultProcessingConfigurationSetIDispatch(void **configurationSet, char *errMsg) { *configurationSet = NULL; return not_available(errMsg, "ReadResultProcessingConfigurationSet"); }
int DisplayManageResultProcessingConfigurationsDialogBoxGetSelected(int readOnly, int *canceled, int *selectedIndex, char *errMsg) { *canceled = 1; return not_available(errMsg, "DisplayManageResultProcessingConfigurationsDialogBox"); }
int InsertConfigurationSetIDispatch(void *configurationSets, const char *name, int index, char *errMsg) { return not_available(errMsg, "InsertConfigurationSet"); }
int ReadResultProcessingConfigurationIDispatch(const char *setName, const char *guid, void **configuration, int *found, char *errMsg) { *configuration = NULL; *found = 0; return not_available(errMsg, "ReadResultProcessingConfiguration"); }
int GetOptionsIDispatch(void *configuration, void **options, char *errMsg) { *options = NULL; return not_available(errMsg, "GetOptions"); }
int GetSequenceFile(void *configuration, char *sequenceFile, int *size, char *errMsg) { return not_available(errMsg, "GetSequenceFile"); }
int GetGUID(void *configuration, char *guid, int *size, char *errMsg) { return not_available(errMsg, "GetGUID"); }
int GetName(void *configuration, char *name, int *size, char *errMsg) { return not_available(errMsg, "GetName"); }
int ReadLegacyOptionsNoVersionCheckIDispatch(const char *path, void **options, char *errMsg) { *options = NULL; return not_available(errMsg, "ReadLegacyOptions"); }
int ReadLegacyOptionsIDispatch(const char *path, const char *expectedTypeVersion, void **options, char *errMsg) { *options = NULL; return not_available(errMsg, "ReadLegacyOptions"); }
int WriteModelPluginConfigurationIDispatch(const char *fileName, void *options, const char *setName, const char *name, int type, void **configuration, char *errMsg) { *configuration = NULL; return not_available(errMsg, "WriteModelPluginConfiguration"); }
int WriteLegacyOptionsIDispatch(void *options, const char *path, char *errMsg) { return not_available(errMsg, "WriteLegacyOptions"); }
int GetConfigurationSetsInfoIDispatch(void *sets, void **info, char *errMsg) { *info = NULL; return not_available(errMsg, "GetConfigurationSetsInfo"); }
int GetConfigurationsInfoIDispatch(void *sets, void **info, char *errMsg) { *info = NULL; return not_available(errMsg, "GetConfigurationsInfo"); }
int GetConfigurationIndexIDispatch(void *sets, const char *name, int *index, char *errMsg) { *index = -1; return not_available(errMsg, "GetConfigurationIndex"); }
