#!/usr/bin/env python3
"""Stand-in server for this machine's runs and tests; it replaces the outside servers the client
talks to. It answers as a plain HTTP server and as an HTTP proxy (requests in absolute form), so
the programs reach it through their proxy settings:
  - the weather service: find.aspx and data.aspx (weather.py),
  - the error-report receiver: every POST is recorded, one JSON line each, in <data>/reports.jsonl,
  - update downloads: any other GET serves the file of that name from <data>/files.
Usage: python3 stubs/server.py [port] [data folder]   (defaults: 8765, stubs/data)
"""
import json
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit, parse_qs, unquote

sys.path.insert(0, os.path.dirname(os.path.abspath(__file__)))
import weather  # noqa: E402

PORT = int(sys.argv[1]) if len(sys.argv) > 1 else 8765
DATA = os.path.abspath(sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(__file__), "data"))


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"

    def answer(self, status, body, content_type="text/xml; charset=utf-8"):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        if self.command != "HEAD":
            self.wfile.write(body)

    def do_GET(self):
        url = urlsplit(self.path)
        query = {k: v[0] for k, v in parse_qs(url.query).items()}
        name = os.path.basename(unquote(url.path))
        if name in weather.PAGES:
            return self.answer(200, weather.PAGES[name](query).encode("utf-8"))
        path = os.path.join(DATA, "files", name)
        if not name or not os.path.isfile(path):
            return self.answer(404, b"not found", "text/plain")
        with open(path, "rb") as f:
            body = f.read()
        self.answer(200, body, "application/octet-stream")

    do_HEAD = do_GET

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get("Content-Length") or 0)).decode("utf-8")
        try:
            report = json.loads(body)
        except ValueError:
            return self.answer(400, b"not JSON", "text/plain")
        os.makedirs(DATA, exist_ok=True)
        with open(os.path.join(DATA, "reports.jsonl"), "a", encoding="utf-8") as f:
            f.write(json.dumps({"url": self.path, "report": report}, ensure_ascii=False) + "\n")
        self.answer(200, b"OK", "text/plain")


if __name__ == "__main__":
    os.makedirs(os.path.join(DATA, "files"), exist_ok=True)
    ThreadingHTTPServer(("127.0.0.1", PORT), Handler).serve_forever()
