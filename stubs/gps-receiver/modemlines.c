/*
 * Stand-in for the modem lines of a serial port, for LD_PRELOAD.
 * Mono's SerialPort reads and sets the modem lines (DTR, RTS) with TIOCMGET and TIOCMSET, which a
 * pseudo-terminal refuses. Where the real ioctl refuses them, this answers with the lines last set.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdarg.h>
#include <sys/ioctl.h>

static int modem_lines = TIOCM_DSR | TIOCM_CTS | TIOCM_CAR;

int ioctl(int fd, unsigned long request, ...)
{
	static int (*real_ioctl)(int, unsigned long, void *);
	va_list args;
	void *argument;
	int result;

	va_start(args, request);
	argument = va_arg(args, void *);
	va_end(args);
	if (!real_ioctl)
		real_ioctl = (int (*)(int, unsigned long, void *))dlsym(RTLD_NEXT, "ioctl");

	result = real_ioctl(fd, request, argument);
	if (result == -1 && errno == ENOTTY && request == TIOCMGET) {
		*(int *)argument = modem_lines;
		return 0;
	}
	if (result == -1 && errno == ENOTTY && request == TIOCMSET) {
		modem_lines = *(int *)argument;
		return 0;
	}
	return result;
}
