/* Stand-in shim for the ADC board's serial line, not part of the program.
 * Preloaded into mono (LD_PRELOAD), it lets Mono's SerialPort open a pseudo-terminal:
 * today's kernels answer TIOCMGET, TIOCMBIS and TIOCMBIC on a pty with ENOTTY, which
 * Mono only tolerates as EINVAL. There these three requests succeed (TIOCMGET reports
 * no lines); every other call goes to the real ioctl.
 * Build: gcc -shared -fPIC -o stubs/ptyserial.so stubs/ptyserial.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *) = 0;
    va_list ap;
    void *arg;
    int result;

    va_start(ap, request);
    arg = va_arg(ap, void *);
    va_end(ap);
    if (!real_ioctl)
    {
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    }
    result = real_ioctl(fd, request, arg);
    if (-1 == result && ENOTTY == errno && (TIOCMGET == request || TIOCMBIS == request || TIOCMBIC == request))
    {
        if (TIOCMGET == request)
        {
            *(int *)arg = 0;
        }
        return 0;
    }
    return result;
}
