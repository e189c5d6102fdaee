#!/usr/bin/env python3
# Stand-in for the hub's serial panels (SoloGA1, Switcho Lights, Engines electrical/ignition, Trims:
# I2C text frames; Switcho Radios: UART packets). Each panel is a pseudo-terminal reached through
# a symlink named after its COM port; the registry keys SerialManager reads are written to Mono's
# registry, then the command after "--" (the hub) runs with RJCP_PORT_MAP set. Every frame and
# packet from the hub goes to the log; the panels answer with the switch states of a scenario.
# Usage: panels.py SCENARIO LOGFILE -- command...
# Scenario lines: "<seconds> <panel> <key>=<value> ..." (I2C keys as the hub numbers them:
# address*16 + byte*8 + bit, value 1 = switch on; raw byte addresses 0x2x/0x9x/0xBx take byte
# values), "<seconds> radios <LABEL>=<value> ..." (VFBusLabelsSwitchoRadios names),
# "<seconds> <panel> unplug|plug", "<seconds> end". Lines appended while the hub runs are run too.
import os, re, select, struct, subprocess, sys, threading, time, tty

ROOT = os.path.join(os.path.dirname(os.path.abspath(__file__)), '..', '..')
# name, COM port, PID, addresses of the panel's input chips (other addresses are writes)
PANELS = [('sologa1', 'COM3', '0A8D', [0x71, 0x73, 0x75, 0x77, 0x7D, 0x4D]),
          ('lights', 'COM4', '1157', [0x77, 0x79]),
          ('electrical', 'COM5', '1155', [0x71]),
          ('ignition', 'COM6', '1156', [0x73, 0x75]),
          ('trims', 'COM7', '1158', [0x7B, 0x7D, 0x7F, 0xB1]),
          ('radios', 'COM8', '10AB', None)]
HEARTBEAT = 0x32


def labels(enum):
    text = open(os.path.join(ROOT, '002_CylaBex/src/ZalneRix/Models/VFHardware/Models', enum + '.cs')).read()
    return {name: int(num, 16) for name, num in re.findall(r'(\w+) = 0x([0-9A-Fa-f]+)', text)}


FROM_PANEL = dict(labels('VFBusLabelsSwitcho300'), **labels('VFBusLabelsSwitchoRadios'))  # the panel echoes FIRMWARE_UPDATE_ON
TO_PANEL = {v: k for k, v in labels('VFBusLabelsSwitcho300').items()}
log_lock = threading.Lock()
start = time.time()


def log(panel, text):
    with log_lock:
        logf.write('%8.3f %-10s %s\n' % (time.time() - start, panel, text))
        logf.flush()


def packet(label, value):
    body = struct.pack('<HBBf', label, 0, 1, value)
    return bytes([0xAA]) + body + bytes([sum(body) & 0xFF, 0x55])


class Panel:
    def __init__(self, name, com, pid, chips, folder):
        self.name, self.com, self.pid, self.chips = name, com, pid, chips
        self.link = os.path.join(folder, com)
        self.regs = {}           # chip address -> bytearray of its input bytes
        self.master = None
        self.lock = threading.Lock()
        self.update_left = 0     # firmware bytes still expected (radios)
        self.update_done = False
        self.plug()
        threading.Thread(target=self.serve, daemon=True).start()

    def plug(self):
        master, slave = os.openpty()
        tty.setraw(slave)
        os.set_blocking(master, False)  # a panel nobody reads drops its output
        if os.path.lexists(self.link):
            os.remove(self.link)
        os.symlink(os.ttyname(slave), self.link)
        self.slave, self.master = slave, master
        log(self.name, 'plugged %s -> %s' % (self.com, os.ttyname(slave)))

    def unplug(self):
        with self.lock:
            os.close(self.master)
            os.close(self.slave)
            self.master = None
        os.remove(self.link)
        log(self.name, 'unplugged')

    def set(self, key, value):
        if self.chips is None:
            self.write(packet(FROM_PANEL[key], float(value)))
            log(self.name, '> %s=%s' % (key, value))
            return
        key, value = int(key, 0), int(value, 0)
        addr, off = key // 16, key % 16
        reg = self.regs.setdefault(addr, bytearray(b'\xff' * 16 if addr >> 4 in (4, 7) else 16))
        if addr >> 4 in (4, 7):  # switch inputs read low when on
            mask = 1 << (off % 8)
            reg[off // 8] = reg[off // 8] & ~mask if value else reg[off // 8] | mask
        else:
            reg[off] = value
        log(self.name, 'set %d=%d' % (key, value))

    def write(self, data):
        with self.lock:
            try:
                os.write(self.master, data)
            except (OSError, TypeError):
                pass

    def serve(self):
        buf = b''
        while True:
            fd = self.master
            if fd is None:
                time.sleep(0.05)
                continue
            if self.chips is None and time.time() - getattr(self, 'beat', 0) > 0.3:
                self.beat = time.time()
                self.write(packet(HEARTBEAT, 1))
            try:
                if not select.select([fd], [], [], 0.05)[0]:
                    continue
                buf += os.read(fd, 4096)
                while select.select([fd], [], [], 0.005)[0]:  # gather one burst
                    buf += os.read(fd, 4096)
            except OSError:
                buf = b''
                continue
            buf = self.uart(buf) if self.chips is None else self.i2c(buf)

    def i2c(self, buf):
        reply = ''
        for m in re.finditer(rb'S([0-9A-F]{2})((?:[0-9A-F]{2})*)P', buf):
            addr, data = int(m.group(1), 16), bytes.fromhex(m.group(2).decode())
            if addr in self.chips and len(data) == 1:
                reg = self.regs.get(addr, bytearray(b'\xff' * 16 if addr >> 4 in (4, 7) else 16))
                reply += reg[:data[0]].hex().upper() + '\n'
                log(self.name, '< read  %s' % m.group(0).decode())
            else:
                log(self.name, '< write %s (address 0x%02X, data %s)' % (m.group(0).decode(), addr, data.hex().upper()))
        if reply:
            self.write(reply.encode())
            log(self.name, '> ' + reply.replace('\n', '|'))
        last = buf.rfind(b'P')
        return buf[last + 1:] if last >= 0 else buf

    def uart(self, buf):
        while buf:
            if self.update_left:
                n = min(self.update_left, len(buf))
                self.update_left -= n
                buf = buf[n:]
                if not self.update_left:
                    log(self.name, '< firmware file complete')
                    self.update_done = True
                continue
            if buf[0] != 0xAA:
                buf = buf[1:]
                continue
            if len(buf) < 11:
                return buf
            p, buf = buf[:11], buf[11:]
            if p[10] != 0x55 or sum(p[1:9]) & 0xFF != p[9]:
                log(self.name, '< bad packet ' + p.hex())
                buf = p[1:] + buf
                continue
            label, _, _, value = struct.unpack('<HBBf', p[1:9])
            log(self.name, '< %s=%g' % (TO_PANEL.get(label, hex(label)), value))
            if label == labels_on:
                if value and not self.update_done:
                    self.update_left = int(value)
                    log(self.name, '< firmware update of %d bytes starts' % value)
                elif not value and self.update_done:
                    self.update_done = False
                    self.write(packet(labels_on, 0))
                    log(self.name, '> FIRMWARE_UPDATE_ON=0 (update complete)')
        return buf


labels_on = {v: k for k, v in TO_PANEL.items()}['FIRMWARE_UPDATE_ON']


def registry(panel):
    key = os.path.join(os.environ.get('MONO_REGISTRY_PATH', os.path.expanduser('~/.mono/registry')),
                       'LocalMachine/system/currentcontrolset/enum/usb', 'vid_16d0&pid_' + panel.pid.lower(),
                       panel.name, 'device parameters')
    os.makedirs(key, exist_ok=True)
    with open(os.path.join(key, 'values.xml'), 'w') as f:
        f.write('<values>\n<value name="PortName" type="string">%s</value>\n'
                '<value name="SymbolicName" type="string">\\??\\USB#VID_16D0&amp;PID_%s#%s#{a5dcbf10-6530-11d2-901f-00c04fb951ed}</value>\n'
                '</values>\n' % (panel.com, panel.pid, panel.name))


def main():
    global logf
    scenario, logname, cmd = sys.argv[1], sys.argv[2], sys.argv[sys.argv.index('--') + 1:]
    logf = open(logname, 'w')
    folder = os.path.dirname(os.path.abspath(logname))
    panels = {p[0]: Panel(*p, folder) for p in PANELS}
    for p in panels.values():
        registry(p)
    env = dict(os.environ, RJCP_PORT_MAP=';'.join('%s=%s' % (p.com, p.link) for p in panels.values()))
    hub = subprocess.Popen(cmd, env=env)
    lines = open(scenario)
    while hub.poll() is None:
        words = lines.readline().split('#')[0].split()  # lines added later run when read
        if not words:
            time.sleep(0.2)
            continue
        while time.time() - start < float(words[0]) and hub.poll() is None:
            time.sleep(0.05)
        if words[1] == 'end':
            hub.terminate()
            break
        panel = panels[words[1]]
        for w in words[2:]:
            if w in ('plug', 'unplug'):
                getattr(panel, w)()
            else:
                panel.set(*w.split('=', 1))
    sys.exit(hub.wait())


if __name__ == '__main__':
    main()
