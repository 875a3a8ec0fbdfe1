/* Stands in for the modem-control lines of a serial port when the port is a pseudo-terminal (the
 * scale, customer display and COM printers of the stand-ins are ptys). Mono's SerialPort sets DTR
 * and RTS on open (TIOCMGET/TIOCMSET); a pty has no such lines and newer kernels answer ENOTTY,
 * which Mono 6.8 takes as a failure (it only lets EINVAL pass). Loaded with LD_PRELOAD, this
 * answers those requests on a pty as a line with no signals; every other ioctl goes to libc.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>
#include <unistd.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, ...);
    va_list ap;
    va_start(ap, request);
    void *arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl) real_ioctl = (int (*)(int, unsigned long, ...))dlsym(RTLD_NEXT, "ioctl");
    int ret = real_ioctl(fd, request, arg);
    if (ret == -1 && errno == ENOTTY &&
        (request == TIOCMGET || request == TIOCMSET || request == TIOCMBIS || request == TIOCMBIC)) {
        if (!isatty(fd)) {
            errno = ENOTTY;
            return ret;
        }
        if (request == TIOCMGET) *(int *)arg = 0;
        errno = 0;
        return 0;
    }
    return ret;
}
