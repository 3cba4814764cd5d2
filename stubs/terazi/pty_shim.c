/* Stand-in scale's helper: an LD_PRELOAD shim for Mono's SerialPort on a pty.
 * A pty has no modem lines, so TIOCMGET/TIOCMSET/TIOCMBIS/TIOCMBIC fail with ENOTTY and
 * Mono cannot open the port. On a pty this answers them with success; all else is passed on. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <sys/stat.h>
#include <sys/sysmacros.h>

int ioctl(int fd, unsigned long istek, ...)
{
    static int (*gercek)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, istek);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!gercek) gercek = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    if (istek == TIOCMGET || istek == TIOCMSET || istek == TIOCMBIS || istek == TIOCMBIC) {
        struct stat st;
        /* Unix98 pty slaves have majors 136 to 143. */
        if (fstat(fd, &st) == 0 && S_ISCHR(st.st_mode) && major(st.st_rdev) >= 136 && major(st.st_rdev) <= 143) {
            if (istek == TIOCMGET && arg) *(int *)arg = 0;
            return 0;
        }
    }
    return gercek(fd, istek, arg);
}
