#!/usr/bin/env python3
"""Issues or shows the card on the stand-in card reader (mwrf_mtr350.c keeps it in a file).

  iccard.py FILE CARDNO PRIVATEKEY BALANCE   writes a member card as the till's issuing tool lays it out:
      sector 0: block 1 "YC|<private key>", block 2 "YCCY"; sector 1: the card number (blocks 4-5);
      sector 2: block 8 the balance in cents, block 9 a counter, both value blocks; key A 000000000000.
  iccard.py FILE                             shows the card number and balance of the card in FILE.
"""
import struct
import sys


def value_block(value, addr):
    inv = ~value & 0xFFFFFFFF
    return struct.pack("<III", value, inv, value) + bytes([addr, ~addr & 0xFF, addr, ~addr & 0xFF])


def text_block(text):
    data = text.encode("ascii")
    if len(data) > 16:
        sys.exit("too long for a block: " + text)
    return data.ljust(16, b"\0")


def issue(path, card_no, key, balance):
    blocks = [bytes(16)] * 64
    blocks[0] = bytes([0x5A, 0x3C, 0x12, 0x9E, 0x5A ^ 0x3C ^ 0x12 ^ 0x9E]) + bytes(11)
    blocks[1] = text_block("YC|" + key)
    blocks[2] = text_block("YCCY")
    blocks[4] = text_block(card_no[:16])
    blocks[5] = text_block(card_no[16:])
    blocks[8] = value_block(round(float(balance) * 100), 8)
    blocks[9] = value_block(0, 9)
    for sector in range(16):
        blocks[sector * 4 + 3] = bytes(6) + bytes.fromhex("FF078069") + bytes.fromhex("FFFFFFFFFFFF")
    with open(path, "w") as f:
        f.writelines(b.hex().upper() + "\n" for b in blocks)


def show(path):
    with open(path) as f:
        blocks = [bytes.fromhex(line.strip()) for line in f if line.strip()]
    card_no = (blocks[4] + blocks[5]).rstrip(b"\0").decode("ascii", "replace")
    print("card", card_no, "balance", "%.2f" % (struct.unpack("<I", blocks[8][:4])[0] / 100))


if __name__ == "__main__":
    if len(sys.argv) == 5:
        issue(*sys.argv[1:])
    elif len(sys.argv) == 2:
        show(sys.argv[1])
    else:
        sys.exit(__doc__)
