#!/usr/bin/env python3
"""Stand-in for a Xerox EIP printer, for the XeroxEx plugin's example host and tests.

python3 stubs/device/device.py [address]   (default 127.0.0.2; needs root, snmpd and openssl)

Serves, on the address: SNMP (Debian's snmpd with snmpd.conf beside this file), the EIP SOAP
services cuiregistration and accessconfig over http :80 and https :443 (a self-signed
certificate made at start), and JBA GET /acct/get_acct. Every SOAP request's WS-Security
UsernameToken digest is checked against the admin account admin / 1111. State lives in memory.
Prints one line per request it serves, until stopped.
"""
import base64
import hashlib
import http.server
import os
import signal
import ssl
import subprocess
import sys
import tempfile
import threading
import xml.etree.ElementTree as ET
from xml.sax.saxutils import escape

ADMIN = ("admin", "1111")
SOAP = "http://schemas.xmlsoap.org/soap/envelope/"
WSSE = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-secext-1.0.xsd"
WSU = "http://docs.oasis-open.org/wss/2004/01/oasis-200401-wss-wssecurity-utility-1.0.xsd"
REG = "http://www.xerox.com/webservices/office/cuiregistration/1"
ACC = "http://www.xerox.com/webservices/office/accessconfig/1"

lock = threading.Lock()
registrations = {}          # name -> (checksum, entry fields)
accounting = {"enabled": False}
next_checksum = [1]


def log(line):
    print(line, flush=True)


def local(tag):
    return tag.split("}")[-1]


def child_text(element, name, default=""):
    for child in element:
        if local(child.tag) == name:
            return child.text or ""
    return default


class SoapFault(Exception):
    def __init__(self, code, message, detail=""):
        Exception.__init__(self, message)
        self.code, self.detail = code, detail


def check_token(envelope):
    token = envelope.find("{%s}Header/{%s}Security/{%s}UsernameToken" % (SOAP, WSSE, WSSE))
    if token is None:
        raise SoapFault("wsse:FailedAuthentication", "Security token missing")
    nonce = base64.b64decode(child_text(token, "Nonce"))
    created = token.find("{%s}Created" % WSU).text
    expected = base64.b64encode(hashlib.sha1(nonce + (created + ADMIN[1]).encode()).digest()).decode()
    if child_text(token, "Username") != ADMIN[0] or child_text(token, "Password") != expected:
        raise SoapFault("wsse:FailedAuthentication", "The security token could not be authenticated or authorized")


def registration_fault(name, message):
    return SoapFault("soap:Client", message, "<%s xmlns=\"%s\"/>" % (name, REG))


def cuiregistration(operation, request):
    global next_checksum
    if operation == "ListRegistrations":
        items = "".join("<element><name>%s</name><checksum>%d</checksum></element>" % (escape(n), c)
                        for n, (c, _) in registrations.items())
        return "<ListRegistrationsResponse xmlns=\"%s\">%s</ListRegistrationsResponse>" % (REG, items), "%d registrations" % len(registrations)
    if operation == "GetRegistration":
        name = child_text(request, "name")
        if name not in registrations:
            raise registration_fault("RegistrationNotFoundException", "Registration not found")
        checksum, fields = registrations[name]
        entry = "".join("<%s>%s</%s>" % (k, escape(v), k) for k, v in fields.items())
        return "<GetRegistrationResponse xmlns=\"%s\"><entry>%s</entry><checksum>%d</checksum></GetRegistrationResponse>" % (REG, entry, checksum), name
    if operation in ("PutRegistration", "UpdateRegistration"):
        entry = request.find("{%s}entry" % REG)
        fields = {local(child.tag): child.text or "" for child in entry}
        name = fields.get("Name", "")
        if operation == "PutRegistration" and name in registrations:
            raise registration_fault("RegistrationExistsException", "Registration exists")
        if operation == "UpdateRegistration":
            if name not in registrations:
                raise registration_fault("RegistrationNotFoundException", "Registration not found")
            if int(child_text(request, "checksum", "0")) != registrations[name][0]:
                raise SoapFault("soap:Client", "Invalid checksum", "<InvalidChecksumException xmlns=\"%s\"><Checksum>%d</Checksum></InvalidChecksumException>" % (REG, registrations[name][0]))
        next_checksum[0] += 1
        registrations[name] = (next_checksum[0], fields)
        return "<ChecksumResponse xmlns=\"%s\"><Checksum>%d</Checksum></ChecksumResponse>" % (REG, next_checksum[0]), "%s %s" % (name, fields.get("Url", ""))
    if operation == "DeleteRegistration":
        name = child_text(request, "name")
        if name not in registrations:
            raise registration_fault("RegistrationNotFoundException", "Registration not found")
        if int(child_text(request, "checksum", "0")) != registrations[name][0]:
            raise SoapFault("soap:Client", "Invalid checksum", "<InvalidChecksumException xmlns=\"%s\"><Checksum>%d</Checksum></InvalidChecksumException>" % (REG, registrations[name][0]))
        del registrations[name]
        return "<VoidResponse xmlns=\"%s\"/>" % REG, name
    raise SoapFault("soap:Client", "Operation not supported: " + operation)


def accessconfig(operation, request):
    if operation == "SetAccessConfigInfoRequest":
        info = request.find("{%s}AccessInfo" % ACC)
        return "<VoidResponse xmlns=\"%s\"/>" % ACC, "%s %s" % (child_text(request, "ApplicationName"), child_text(info, "AccessDisplay"))
    if operation == "SetAccountingMethodConfigurationRequest":
        payload = ET.fromstring(child_text(request, "AccessConfig_AccountingMethodConfigurationPayload").encode())
        enabled = payload.find(".//{%s}AccountingMethodEnabled" % ACC).text == "true"
        accounting["enabled"] = enabled
        limits = payload.find("{%s}JobLimitsSettings" % ACC)
        return "<VoidResponse xmlns=\"%s\"/>" % ACC, "AccountingMethodEnabled=%s ServerURL=%s CopyJob=%s PrintJob=%s" % (
            str(enabled).lower(), limits.find("{%s}ServerURL" % ACC).text or "",
            limits.find(".//{%s}CopyJob" % ACC).text, limits.find(".//{%s}PrintJob" % ACC).text)
    raise SoapFault("soap:Client", "Operation not supported: " + operation)


class Handler(http.server.BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def log_message(self, format, *args):
        pass

    def reply(self, status, body, content_type="text/xml; charset=utf-8"):
        data = body.encode()
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        if self.path == "/acct/get_acct":
            log("%s GET %s %s" % (self.scheme, self.path, "enabled" if accounting["enabled"] else "disabled"))
            if accounting["enabled"]:
                return self.reply(200, "+aaav1.0+\n+d\n", "application/xrx-acct-data")
            return self.reply(500, "Accounting is not enabled", "text/plain")
        log("%s GET %s not found" % (self.scheme, self.path))
        self.reply(404, "Not found", "text/plain")

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", "0")))
        path = self.path.rstrip("/")
        service = {"/webservices/office/cuiregistration/1": cuiregistration,
                   "/webservices/office/accessconfig/1": accessconfig}.get(path)
        operation = "?"
        try:
            envelope = ET.fromstring(body)
            request = envelope.find("{%s}Body" % SOAP)[0]
            operation = local(request.tag)
            if service is None:
                raise SoapFault("soap:Client", "No service at " + self.path)
            check_token(envelope)
            with lock:
                response, note = service(operation.replace("Request", "") if service is cuiregistration else operation, request)
            log("%s %s %s" % (self.scheme, operation, note))
            self.reply(200, "<soap:Envelope xmlns:soap=\"%s\"><soap:Body>%s</soap:Body></soap:Envelope>" % (SOAP, response))
        except SoapFault as fault:
            log("%s %s fault: %s" % (self.scheme, operation, fault))
            detail = "<detail>%s</detail>" % fault.detail if fault.detail else ""
            self.reply(500, "<soap:Envelope xmlns:soap=\"%s\" xmlns:wsse=\"%s\"><soap:Body><soap:Fault><faultcode>%s</faultcode>"
                            "<faultstring>%s</faultstring>%s</soap:Fault></soap:Body></soap:Envelope>" % (SOAP, WSSE, fault.code, escape(str(fault)), detail))


def serve(address, port, scheme, context=None):
    handler = type("Handler" + scheme, (Handler,), {"scheme": scheme})
    server = http.server.ThreadingHTTPServer((address, port), handler)
    if context is not None:
        server.socket = context.wrap_socket(server.socket, server_side=True)
    threading.Thread(target=server.serve_forever, daemon=True).start()


def main():
    address = sys.argv[1] if len(sys.argv) > 1 else "127.0.0.2"
    here = os.path.dirname(os.path.abspath(__file__))
    state = tempfile.mkdtemp(prefix="xerox-device-")
    cert, key = os.path.join(state, "cert.pem"), os.path.join(state, "key.pem")
    subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "2", "-subj", "/CN=" + address,
                    "-keyout", key, "-out", cert], check=True, stdout=subprocess.DEVNULL, stderr=subprocess.DEVNULL)
    snmpd = subprocess.Popen(["/usr/sbin/snmpd", "-f", "-Lo", "-C", "-c", os.path.join(here, "snmpd.conf"), "udp:%s:161" % address],
                             env=dict(os.environ, SNMP_PERSISTENT_DIR=state, MIBDIRS=state, MIBS=""),
                             stdout=subprocess.PIPE, stderr=subprocess.STDOUT, text=True)
    answering = threading.Event()

    def relay():
        for line in snmpd.stdout:
            log("snmpd: " + line.rstrip())
            if line.startswith("NET-SNMP version"):
                answering.set()
    threading.Thread(target=relay, daemon=True).start()

    def stop(*_):
        snmpd.terminate()
        sys.exit(0)
    signal.signal(signal.SIGTERM, stop)
    signal.signal(signal.SIGINT, stop)

    context = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    context.load_cert_chain(cert, key)
    serve(address, 80, "http")
    serve(address, 443, "https", context)
    answering.wait(30)
    log("device %s ready (snmpd pid %d)" % (address, snmpd.pid))
    snmpd.wait()
    log("snmpd stopped")


if __name__ == "__main__":
    main()
