/* Stand-in for Android's liblog: __android_log_print writes "P/TAG: text" to standard error, as logcat shows it. */
#include <stdarg.h>
#include <stdio.h>

int __android_log_print(int prio, const char *tag, const char *fmt, ...)
{
    static const char letters[] = "??VDIWEF";
    va_list args;
    va_start(args, fmt);
    int written = fprintf(stderr, "%c/%s: ", prio >= 2 && prio <= 7 ? letters[prio] : 'I', tag);
    written += vfprintf(stderr, fmt, args);
    written += fprintf(stderr, "\n");
    va_end(args);
    return written;
}
