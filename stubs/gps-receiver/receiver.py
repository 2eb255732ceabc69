#!/usr/bin/env python3
"""Stand-in for a GPS receiver on a serial line.

Makes a pseudo-terminal, links it at the port name given (Mono's SerialPort opens a relative name
such as COM3 in the working directory) and sends the NMEA log, each sentence ended by CRLF, one fix
a second (a fix is the sentences from one $GPGGA to the next), over and over until stopped.
While nothing holds the port open, the fixes go nowhere, as on a real line.
Stopping it drops the line and removes the link.

    python3 receiver.py PORT NMEA_LOG
"""
import os
import pty
import select
import signal
import sys
import time
import tty


def read_fixes(log_path):
    fixes = []
    with open(log_path) as log:
        for line in log:
            sentence = line.strip()
            if not sentence:
                continue
            if sentence.startswith("$GPGGA") or not fixes:
                fixes.append([])
            fixes[-1].append(sentence)
    return fixes


def main(port, log_path):
    fixes = read_fixes(log_path)
    master, slave = pty.openpty()
    tty.setraw(slave)
    os.symlink(os.ttyname(slave), port)
    os.close(slave)
    signal.signal(signal.SIGTERM, lambda signum, frame: sys.exit(0))
    try:
        while True:
            for fix in fixes:
                # The master reports a hang-up while no one holds the port open.
                ready = select.poll()
                ready.register(master, select.POLLHUP)
                if not ready.poll(0):
                    os.write(master, "".join(s + "\r\n" for s in fix).encode("ascii"))
                time.sleep(1)
    except KeyboardInterrupt:
        pass
    finally:
        os.remove(port)
        os.close(master)


if __name__ == "__main__":
    main(sys.argv[1], sys.argv[2])
