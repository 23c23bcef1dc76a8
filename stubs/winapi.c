/*
 * 代替（stand-in）: RssGet が DllImport で呼ぶ Windows API（KERNEL32.DLL, user32.dll, shell32.dll,
 * SHLWAPI.DLL, wininet.dll）の小さなネイティブ ライブラリ。src/App.config の dllmap で対応付けます。
 * GetPrivateProfileString / WritePrivateProfileString は Windows と同じく INI ファイルを実際に読み書きします
 * （キーが無ければ既定値、値が NULL ならキーを、キーが NULL ならセクションを削除、パスの \ はフォルダ区切り）。
 * シェルとウィンドウの関数は置き換えです: Shell_NotifyIcon はバルーンの題と本文を標準出力に出して成功し、
 * EnumThreadWindows は呼んだスレッドのウィンドウについて一度だけコールバックし、GetClassName は
 * Windows Forms のクラス名を返します。残りは何もせずに成功します。
 */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>
#include <sys/syscall.h>

/* ---- INI ファイル ---- */

static char *iniPath(const char *file)
{
	char *path = strdup(file);
	for (char *p = path; *p; p++)
		if (*p == '\\') *p = '/';
	return path;
}

/* ファイル全体を読む。無ければ空文字列。 */
static char *readAll(const char *path)
{
	FILE *fp = fopen(path, "rb");
	long size = 0;
	char *text;
	if (fp) {
		fseek(fp, 0, SEEK_END);
		size = ftell(fp);
		fseek(fp, 0, SEEK_SET);
	}
	text = calloc(size + 1, 1);
	if (fp) {
		size = (long)fread(text, 1, size, fp);
		text[size] = '\0';
		fclose(fp);
	}
	return text;
}

/* 前後の空白を除いた [start, end) を返す */
static void trim(const char **start, const char **end)
{
	while (*start < *end && isspace((unsigned char)**start)) (*start)++;
	while (*end > *start && isspace((unsigned char)(*end)[-1])) (*end)--;
}

static int sameName(const char *start, const char *end, const char *name)
{
	size_t len = strlen(name);
	return (size_t)(end - start) == len && strncasecmp(start, name, len) == 0;
}

/* 行が "[section]" ならその名前の範囲を返す */
static int sectionLine(const char *line, const char *eol, const char **start, const char **end)
{
	const char *s = line, *e = eol;
	trim(&s, &e);
	if (e - s < 2 || *s != '[' || e[-1] != ']') return 0;
	*start = s + 1;
	*end = e - 1;
	trim(start, end);
	return 1;
}

/* 行が "key=value" ならキーと値の範囲を返す */
static int keyLine(const char *line, const char *eol, const char **key, const char **keyEnd, const char **value, const char **valueEnd)
{
	const char *eq = memchr(line, '=', eol - line);
	if (!eq) return 0;
	*key = line;
	*keyEnd = eq;
	trim(key, keyEnd);
	*value = eq + 1;
	*valueEnd = eol;
	trim(value, valueEnd);
	return 1;
}

static const char *lineEnd(const char *p)
{
	const char *e = strchr(p, '\n');
	return e ? e : p + strlen(p);
}

uint32_t GetPrivateProfileString(const char *section, const char *key, const char *def,
	char *buffer, uint32_t size, const char *file)
{
	char *path = iniPath(file);
	char *text = readAll(path);
	const char *found = NULL, *foundEnd = NULL;
	int inSection = 0;
	uint32_t len;
	for (const char *p = text; *p; ) {
		const char *eol = lineEnd(p), *s, *e, *v, *ve;
		if (sectionLine(p, eol, &s, &e)) {
			inSection = sameName(s, e, section);
		} else if (inSection && keyLine(p, eol, &s, &e, &v, &ve) && sameName(s, e, key)) {
			found = v;
			foundEnd = ve;
			break;
		}
		p = *eol ? eol + 1 : eol;
	}
	if (!found) {
		found = def ? def : "";
		foundEnd = found + strlen(found);
	}
	len = (uint32_t)(foundEnd - found);
	if (size == 0) len = 0;
	else if (len > size - 1) len = size - 1;
	memcpy(buffer, found, len);
	if (size > 0) buffer[len] = '\0';
	free(text);
	free(path);
	return len;
}

int32_t WritePrivateProfileString(const char *section, const char *key, const char *value, const char *file)
{
	char *path = iniPath(file);
	char *text = readAll(path);
	size_t cap = strlen(text) + strlen(section) + (key ? strlen(key) : 0) + (value ? strlen(value) : 0) + 16;
	char *out = malloc(cap), *q = out;
	int inSection = 0, sawSection = 0, done = 0;
	FILE *fp;

	for (const char *p = text; *p; ) {
		const char *eol = lineEnd(p), *next = *eol ? eol + 1 : eol, *s, *e, *v, *ve;
		int keep = 1;
		if (sectionLine(p, eol, &s, &e)) {
			/* 対象セクションを抜ける前に、無かったキーを足す */
			if (inSection && !done && key && value) {
				q += sprintf(q, "%s=%s\n", key, value);
				done = 1;
			}
			inSection = sameName(s, e, section);
			if (inSection) sawSection = 1;
			if (inSection && !key) keep = 0;
		} else if (inSection) {
			if (!key) {
				keep = 0;
			} else if (keyLine(p, eol, &s, &e, &v, &ve) && sameName(s, e, key)) {
				keep = 0;
				if (value && !done) q += sprintf(q, "%s=%s\n", key, value);
				done = 1;
			}
		}
		if (keep) {
			memcpy(q, p, next - p);
			q += next - p;
			if (next == eol) *q++ = '\n';
		}
		p = next;
	}
	if (key && value && !done) {
		/* セクションが無ければ末尾に作る（あれば、それはファイルの末尾まで続いている） */
		if (!sawSection) q += sprintf(q, "[%s]\n", section);
		q += sprintf(q, "%s=%s\n", key, value);
	}
	*q = '\0';

	fp = fopen(path, "wb");
	if (fp) {
		fwrite(out, 1, q - out, fp);
		fclose(fp);
	}
	free(out);
	free(text);
	free(path);
	return fp != NULL;
}

/* ---- スレッドとウィンドウ ---- */

uint32_t GetCurrentThreadId(void)
{
	return (uint32_t)syscall(SYS_gettid);
}

typedef int32_t (*EnumThreadWndProc)(void *hWnd, uint32_t lParam);

int32_t EnumThreadWindows(uint32_t threadId, EnumThreadWndProc callback, uint32_t param)
{
	callback((void *)(uintptr_t)threadId, param);
	return 1;
}

int32_t GetClassName(void *hWnd, char *className, int32_t maxCount)
{
	const char *name = "WindowsForms10.Window.0.app";
	int32_t len = (int32_t)strlen(name);
	if (maxCount <= 0) return 0;
	if (len > maxCount - 1) len = maxCount - 1;
	memcpy(className, name, len);
	className[len] = '\0';
	return len;
}

int32_t RegisterHotKey(uint32_t hWnd, uint32_t id, uint32_t modifiers, uint32_t key)
{
	return 1;
}

int32_t UnregisterHotKey(uint32_t hWnd, uint32_t id)
{
	return 1;
}

uint32_t SHAutoComplete(void *hWndEdit, uint32_t flags)
{
	return 0;
}

/* ---- 通知領域 ---- */

typedef struct {
	uint32_t cbSize;
	void *hWnd;
	uint32_t uID;
	uint32_t uFlags;
	uint32_t uCallbackMessage;
	void *hIcon;
	char szTip[128];
	uint32_t dwState;
	uint32_t dwStateMask;
	char szInfo[256];
	uint32_t uTimeoutOrVersion;
	char szInfoTitle[64];
	uint32_t dwInfoFlags;
} NotifyIconData;

int32_t Shell_NotifyIcon(uint32_t cmd, NotifyIconData *data)
{
	if (data->szInfoTitle[0] || data->szInfo[0]) {
		printf("%s\n%s\n", data->szInfoTitle, data->szInfo);
		fflush(stdout);
	}
	return 1;
}
