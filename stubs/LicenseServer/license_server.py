# Stand-in for the licence server: answers every request with 403 "REFUSED".
# Usage: python3 license_server.py PORT   (listens on 127.0.0.1 only)
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Refuse(BaseHTTPRequestHandler):
    def refuse(self):
        self.rfile.read(int(self.headers.get("Content-Length", 0)))  # drain the request body
        body = b"REFUSED"
        self.send_response(403)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(body)

    do_GET = do_POST = do_PUT = do_HEAD = refuse


HTTPServer(("127.0.0.1", int(sys.argv[1])), Refuse).serve_forever()
