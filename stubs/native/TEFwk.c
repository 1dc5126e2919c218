/* Stand-in for the engine's native TEFwk.dll (can't be had here): the functions that
   src/Win32Interop/TEFwk.cs imports, computed from their arguments.
   Strings come in as 8-bit (CharSet.Ansi); BOOL returns are 4 bytes, the [return: I1] ones 1 byte.
   Returned BSTRs use the layout the runtime frees: a 4-byte byte count before UTF-16 text. */

#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

typedef int BOOL;
typedef uint16_t WCHAR;

static WCHAR *NewBSTR(const char *text)
{
	size_t length = strlen(text);
	uint32_t *block = (uint32_t *)malloc(sizeof(uint32_t) + (length + 1) * sizeof(WCHAR));
	WCHAR *chars;
	size_t i;
	if (block == NULL)
		return NULL;
	block[0] = (uint32_t)(length * sizeof(WCHAR));
	chars = (WCHAR *)(block + 1);
	for (i = 0; i < length; i++)
		chars[i] = (unsigned char)text[i];
	chars[length] = 0;
	return chars;
}

/* This stand-in is a release build. */
BOOL IsDevBuild(void)
{
	return 0;
}

/* True when both files can be read and hold the same bytes. */
BOOL FilesAreIdentical(const char *path1, const char *path2)
{
	FILE *f1 = fopen(path1, "rb");
	FILE *f2 = fopen(path2, "rb");
	BOOL same = f1 != NULL && f2 != NULL;
	while (same)
	{
		int c1 = fgetc(f1);
		int c2 = fgetc(f2);
		if (c1 != c2)
			same = 0;
		else if (c1 == EOF)
			break;
	}
	if (f1 != NULL)
		fclose(f1);
	if (f2 != NULL)
		fclose(f2);
	return same;
}

/* A path the engine can store: not empty, shorter than MAX_PATH (260), no control characters
   and none of < > " |; ':' only after a drive letter; '?' and '*' only when wildcards are allowed. */
BOOL IsValidPath(const char *path, BOOL allowWildcards)
{
	size_t length = path == NULL ? 0 : strlen(path);
	size_t i;
	if (length == 0 || length >= 260)
		return 0;
	for (i = 0; i < length; i++)
	{
		unsigned char c = (unsigned char)path[i];
		if (c < 32 || strchr("<>\"|", c) != NULL)
			return 0;
		if ((c == '?' || c == '*') && !allowWildcards)
			return 0;
		if (c == ':' && !(i == 1 && ((path[0] >= 'A' && path[0] <= 'Z') || (path[0] >= 'a' && path[0] <= 'z'))))
			return 0;
	}
	return 1;
}

/* True when the library at the path is a PE or ELF image built for the other pointer size than
   this process. A file that can't be read or is neither kind is not called wrong. */
char TSDLLIsWrongBitness(const char *absolutePathToDLL)
{
	unsigned char header[64];
	int fileBits = 0;
	FILE *f = fopen(absolutePathToDLL, "rb");
	if (f == NULL)
		return 0;
	if (fread(header, 1, sizeof(header), f) == sizeof(header))
	{
		if (memcmp(header, "\177ELF", 4) == 0)
			fileBits = header[4] == 2 ? 64 : header[4] == 1 ? 32 : 0;
		else if (header[0] == 'M' && header[1] == 'Z')
		{
			uint32_t peOffset = header[60] | header[61] << 8 | header[62] << 16 | (uint32_t)header[63] << 24;
			unsigned char pe[6];
			if (fseek(f, (long)peOffset, SEEK_SET) == 0 && fread(pe, 1, sizeof(pe), f) == sizeof(pe) && memcmp(pe, "PE\0\0", 4) == 0)
			{
				unsigned machine = pe[4] | pe[5] << 8;
				fileBits = machine == 0x14c ? 32 : (machine == 0x8664 || machine == 0xaa64) ? 64 : 0;
			}
		}
	}
	fclose(f);
	return fileBits != 0 && fileBits != (int)(sizeof(void *) * 8);
}

static char sError[128];

static int Fail(const char *message, size_t position)
{
	snprintf(sError, sizeof(sError), "%s at offset %u.", message, (unsigned)position);
	return 0;
}

/* Parses a quantifier at p[*i] ({n}, {n,}, {n,m}); returns 1 if there is one, 0 if the '{' is a
   literal, -1 if it is malformed (m < n). */
static int ParseBraces(const char *p, size_t *i)
{
	size_t j = *i + 1;
	long low = 0, high;
	if (p[j] < '0' || p[j] > '9')
		return 0;
	while (p[j] >= '0' && p[j] <= '9')
		low = low * 10 + (p[j++] - '0');
	high = low;
	if (p[j] == ',')
	{
		j++;
		high = -1;
		if (p[j] >= '0' && p[j] <= '9')
			for (high = 0; p[j] >= '0' && p[j] <= '9'; j++)
				high = high * 10 + (p[j] - '0');
	}
	if (p[j] != '}')
		return 0;
	*i = j;
	return (high != -1 && high < low) ? -1 : 1;
}

/* Checks the structure of a .NET regular expression: escapes, character classes, group
   constructs, balanced parentheses and quantifier placement. */
static int CheckRegex(const char *p)
{
	size_t i, length = strlen(p);
	int depth = 0;
	int canQuantify = 0;	/* the previous item can take a quantifier */
	int quantified = 0;	/* the previous item already has one */
	for (i = 0; i < length; i++)
	{
		char c = p[i];
		if (c == '\\')
		{
			if (i + 1 >= length)
				return Fail("Illegal \\ at end of pattern", i);
			i++;
			canQuantify = 1;
			quantified = 0;
		}
		else if (c == '[')
		{
			size_t start = i++;
			if (p[i] == '^')
				i++;
			if (p[i] == ']')
				i++;
			while (i < length && p[i] != ']')
			{
				if (p[i] == '\\')
					i++;
				i++;
			}
			if (i >= length)
				return Fail("Unterminated [] set", start);
			canQuantify = 1;
			quantified = 0;
		}
		else if (c == '(')
		{
			if (p[i + 1] == '?')
			{
				char k = p[i + 2];
				size_t j = i + 3;
				if ((k == '<' && (p[j] == '=' || p[j] == '!')) || strchr(":=!>#(", k) != NULL)
					i = (k == '<') ? j : i + 2;	/* lookaround, non-capturing, atomic, comment, conditional */
				else if (k == '<' || k == '\'')
				{
					char close = k == '<' ? '>' : '\'';
					while (p[j] && p[j] != close)
						j++;
					if (p[j] != close || j == i + 3)
						return Fail("Invalid group name", i);
					i = j;
				}
				else if (k != '\0' && strchr("imnsx-", k) != NULL)
				{
					while (p[j] && strchr("imnsx-", p[j]) != NULL)
						j++;
					if (p[j] != ':' && p[j] != ')')
						return Fail("Unrecognized grouping construct", i);
					i = j;
					if (p[j] == ')')
						continue;	/* (?imnsx-imnsx) only sets options */
				}
				else
					return Fail("Unrecognized grouping construct", i);
			}
			depth++;
			canQuantify = 0;
			quantified = 0;
		}
		else if (c == ')')
		{
			if (--depth < 0)
				return Fail("Too many )'s", i);
			canQuantify = 1;
			quantified = 0;
		}
		else if (c == '*' || c == '+' || c == '?' || c == '{')
		{
			if (c == '{')
			{
				int braces = ParseBraces(p, &i);
				if (braces == 0)
				{
					canQuantify = 1;
					quantified = 0;
					continue;
				}
				if (braces < 0)
					return Fail("Illegal {x,y} with x > y", i);
			}
			if (c == '?' && quantified == 1)
			{
				quantified = 2;	/* lazy quantifier */
				continue;
			}
			if (!canQuantify || quantified)
				return Fail("Quantifier following nothing", i);
			quantified = 1;
		}
		else if (c == '|')
		{
			canQuantify = 0;
			quantified = 0;
		}
		else
		{
			canQuantify = c != '^';
			quantified = 0;
		}
	}
	if (depth > 0)
		return Fail("Not enough )'s", length);
	return 1;
}

char TSIsValidRegularExpression(const char *regexp, WCHAR **errorAsBSTR)
{
	int valid = CheckRegex(regexp == NULL ? "" : regexp);
	*errorAsBSTR = valid ? NULL : NewBSTR(sError);
	return (char)valid;
}

/* The name of an item relative to the component file that holds it: the part of the absolute
   qualified name after "<gcompName>::". */
char TSGetModuleQualifiedName(const char *absQualifiedName, const char *gcompName, WCHAR **moduleQualifiedNameAsBSTR)
{
	const char *found = (absQualifiedName && gcompName && *gcompName) ? strstr(absQualifiedName, gcompName) : NULL;
	size_t length = gcompName ? strlen(gcompName) : 0;
	*moduleQualifiedNameAsBSTR = NULL;
	if (found == NULL || strncmp(found + length, "::", 2) != 0)
		return 0;
	*moduleQualifiedNameAsBSTR = NewBSTR(found + length + 2);
	return 1;
}
