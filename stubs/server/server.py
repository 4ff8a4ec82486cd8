#!/usr/bin/env python3
"""Stand-in for the online storage server that SmsSyncLib.OnlineStorageAccount talks to.

It speaks the same protocol (form-encoded POSTs with an "action" field), listens on 127.0.0.1 only,
and keeps accounts and backups as files in a data folder, so what one run stores the next finds.
No mail goes out: forgotten-password requests are appended to forgotten.txt in the data folder.

Usage: server.py [port [data-folder]]   (default port 8767, folder data/ beside this file)
"""
import hashlib, json, os, sys, threading, urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 8767
DATA = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), "data")
LOCK = threading.Lock()


def escape(text):
    # RFC 3986, as Uri.EscapeDataString and UriEncoder.UrlDecode expect: %20, never '+'.
    return urllib.parse.quote(text, safe="-_.~")


def account_dir(email):
    # The hash keeps any e-mail text from naming a path outside the data folder.
    return os.path.join(DATA, hashlib.sha256(email.lower().encode()).hexdigest())


def read(path):
    with open(path, encoding="utf-8", newline="") as f:
        return f.read()


def write(path, text):
    with open(path, "w", encoding="utf-8", newline="") as f:
        f.write(text)


def hashed(password, salt):
    return hashlib.sha256((salt + password).encode()).hexdigest()


def logged_in(fields):
    """The account's folder when e-mail and password match, else None."""
    folder = account_dir(fields["email"])
    try:
        account = json.loads(read(os.path.join(folder, "account.json")))
    except FileNotFoundError:
        return None
    return folder if hashed(fields["pass"], account["salt"]) == account["hash"] else None


def handle(fields):
    action = fields["action"]
    if action == "2":
        folder = account_dir(fields["email"])
        if not fields["email"] or not fields["pass"] or os.path.exists(folder):
            return "-1"
        os.makedirs(os.path.join(folder, "backups"))
        salt = os.urandom(16).hex()
        write(os.path.join(folder, "account.json"),
              json.dumps({"email": fields["email"], "salt": salt, "hash": hashed(fields["pass"], salt)}))
        return "1"
    if action == "5":
        with open(os.path.join(DATA, "forgotten.txt"), "a", encoding="utf-8") as out:
            out.write(fields["email"] + "\n")
        return "1"
    folder = logged_in(fields)
    if folder is None:
        return "-1"
    # Titles are stored under their escaped form: a safe file name, and what login lists.
    backups = os.path.join(folder, "backups")
    if action == "1":
        return ",".join(sorted(os.listdir(backups)))
    path = os.path.join(backups, escape(fields["title"]))
    if action == "3":
        write(path, fields["content"])
        return "1"
    if action == "4":
        return escape(read(path)) if os.path.exists(path) else "-1"
    return "-1"


class Handler(BaseHTTPRequestHandler):
    def log_message(self, *args):
        pass

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8")
        fields = {k: v[0] for k, v in urllib.parse.parse_qs(body, keep_blank_values=True).items()}
        try:
            with LOCK:
                reply = handle(fields)
        except KeyError:  # a field the action needs is missing
            reply = "-1"
        data = reply.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


if __name__ == "__main__":
    os.makedirs(DATA, exist_ok=True)
    # The line is printed once the port is bound: whoever starts the server may wait for it.
    server = ThreadingHTTPServer(("127.0.0.1", PORT), Handler)
    print("online storage stand-in on http://127.0.0.1:%d/, data in %s" % (PORT, DATA), flush=True)
    server.serve_forever()
