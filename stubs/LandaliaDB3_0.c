/* Stand-in for the controller PC's native language database LandaliaDB3_0. It looks a module's key up in
   LandaliaDB3_0.tsv beside this library: one entry a line, module, key and text separated by tabs, UTF-8.
   Strings cross as BSTRs the way Mono passes them off Windows: UTF-16 characters, their length in bytes
   in the 4 bytes before them, one malloc'd block that Mono frees. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <iconv.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t *BSTR;

static char *to_utf8(BSTR s)
{
    size_t in = s ? *((uint32_t *)s - 1) : 0, out = in * 2;
    char *res = calloc(out + 1, 1), *src = (char *)s, *dst = res;
    iconv_t cd = iconv_open("UTF-8", "UTF-16LE");
    iconv(cd, &src, &in, &dst, &out);
    iconv_close(cd);
    return res;
}

static BSTR to_bstr(const char *s)
{
    size_t in = strlen(s), out = in * 2;
    uint32_t *block = malloc(sizeof(uint32_t) + out + 2);
    char *src = (char *)s, *dst = (char *)(block + 1);
    iconv_t cd = iconv_open("UTF-16LE", "UTF-8");
    iconv(cd, &src, &in, &dst, &out);
    iconv_close(cd);
    *block = dst - (char *)(block + 1);
    memset(dst, 0, 2);
    return (BSTR)(block + 1);
}

/* Gives the text of the key and true; the key itself and false where the file has no such entry. */
int VB_GetLanguageString(BSTR *text, BSTR module, BSTR key)
{
    char *mod = to_utf8(module), *k = to_utf8(key), path[4096], line[4096];
    const char *found = NULL;
    FILE *file = NULL;
    Dl_info info;
    if (dladdr((void *)VB_GetLanguageString, &info) && info.dli_fname) {
        const char *slash = strrchr(info.dli_fname, '/');
        int dir = slash ? (int)(slash - info.dli_fname + 1) : 0;
        snprintf(path, sizeof path, "%.*sLandaliaDB3_0.tsv", dir, info.dli_fname);
        file = fopen(path, "r");
    }
    while (file && !found && fgets(line, sizeof line, file)) {
        char *tab1 = strchr(line, '\t'), *tab2 = tab1 ? strchr(tab1 + 1, '\t') : NULL;
        if (!tab2)
            continue;
        *tab1 = *tab2 = '\0';
        tab2[1 + strcspn(tab2 + 1, "\r\n")] = '\0';
        if (strcmp(line, mod) == 0 && strcmp(tab1 + 1, k) == 0)
            found = tab2 + 1;
    }
    *text = to_bstr(found ? found : k);
    if (file)
        fclose(file);
    free(mod);
    free(k);
    return found != NULL;
}
