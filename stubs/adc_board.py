#!/usr/bin/env python3
"""Stand-in for the ADC board (a device that can't be had here), not the board's firmware.

Opens a pseudo-terminal in raw mode, links its device at PATH and answers as the
board does: byte 1 gets byte 2 back (handshake), byte 100 + channel gets that
channel's 10-bit value, low byte then high byte. Other bytes get no answer.

    python3 stubs/adc_board.py [--link PATH] V0 ... V7

A channel without a value answers 0. Runs until it is ended, then removes its link.
"""
import argparse
import os
import pty
import signal
import sys
import tty

parser = argparse.ArgumentParser(description="ADC board stand-in on a pseudo-terminal")
parser.add_argument("--link", default="/dev/ttyUSB0", help="path of the serial device link")
parser.add_argument("values", nargs="*", type=int, help="the values of channels 0 to 7")
args = parser.parse_args()
values = (args.values + [0] * 8)[:8]

master, slave = pty.openpty()
tty.setraw(slave)
if os.path.islink(args.link):
    os.remove(args.link)
os.symlink(os.ttyname(slave), args.link)
signal.signal(signal.SIGTERM, lambda signum, frame: sys.exit(0))
try:
    while True:
        command = os.read(master, 1)[0]
        if command == 1:
            os.write(master, bytes([2]))
        elif 100 <= command < 108:
            os.write(master, values[command - 100].to_bytes(2, "little"))
finally:
    os.remove(args.link)
