/* Stand-in for the modem lines a pseudo-terminal lacks, loaded with LD_PRELOAD beside the
 * board stand-in. Mono's SerialPort reads and sets DTR with TIOCMGET and TIOCMSET, which the
 * kernel refuses on a pseudo-terminal with ENOTTY; here they succeed on lines kept in memory. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int lines = TIOCM_DTR | TIOCM_RTS | TIOCM_CTS | TIOCM_DSR | TIOCM_CD;

int ioctl(int fd, unsigned long request, ...)
{
    static int (*real_ioctl)(int, unsigned long, void *);
    va_list args;
    va_start(args, request);
    void *argument = va_arg(args, void *);
    va_end(args);

    if (!real_ioctl)
        real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");
    int result = real_ioctl(fd, request, argument);
    if (result == -1 && errno == ENOTTY && (request == TIOCMGET || request == TIOCMSET)) {
        if (request == TIOCMGET)
            *(int *)argument = lines;
        else
            lines = *(int *)argument;
        return 0;
    }
    return result;
}
