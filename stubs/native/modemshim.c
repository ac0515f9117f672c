/*
 * Stand-in for the modem control lines of a real serial port (the FTDI USB cable of the FDP-02
 * logger). A pseudo-terminal has no such lines, so the kernel refuses TIOCMGET, TIOCMSET,
 * TIOCMBIS and TIOCMBIC on it and Mono's SerialPort.Open fails with "Inappropriate ioctl for
 * device". Loaded with LD_PRELOAD, this library answers those four ioctls on a pty: DTR and RTS
 * keep what the program set, and CTS, DSR and CD always read as on, as from a plugged-in logger.
 * Every other ioctl, and these four on a real serial port, go to the C library unchanged.
 *
 * Build: gcc -shared -fPIC -O2 -o libmodemshim.so modemshim.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <termios.h>
#include <unistd.h>

#define MAX_FDS 1024

/* The DTR and RTS bits the program last set, per file descriptor. */
static int modem_out[MAX_FDS];

static int (*real_ioctl)(int, unsigned long, ...);

int ioctl(int fd, unsigned long request, ...)
{
    va_list ap;
    void *arg;
    int *bits;
    int result;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);

    if (real_ioctl == NULL)
        real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");

    result = real_ioctl(fd, request, arg);
    if (result == 0 || fd < 0 || fd >= MAX_FDS || !isatty(fd))
        return result;
    if (request != TIOCMGET && request != TIOCMSET && request != TIOCMBIS && request != TIOCMBIC)
        return result;

    bits = (int *)arg;
    switch (request)
    {
    case TIOCMGET:
        *bits = modem_out[fd] | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;
        break;
    case TIOCMSET:
        modem_out[fd] = *bits & (TIOCM_DTR | TIOCM_RTS);
        break;
    case TIOCMBIS:
        modem_out[fd] |= *bits & (TIOCM_DTR | TIOCM_RTS);
        break;
    case TIOCMBIC:
        modem_out[fd] &= ~*bits;
        break;
    }
    errno = 0;
    return 0;
}
