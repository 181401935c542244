#!/usr/bin/env python3
# Stand-in for the PelteVo web servers the program talks to, which aren't here: the update
# server (GET .../basketballpro2006_demo.txt answers the version kept in a file) and the error
# report endpoint (POST .../ErrorReport.aspx keeps each report as a file). The program reaches it
# through the proxy setting Mono honours: http_proxy=http://127.0.0.1:PORT.
import argparse
import os
import urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

HERE = os.path.dirname(os.path.abspath(__file__))


class Handler(BaseHTTPRequestHandler):
    def answer(self, code, body):
        data = body.encode('ascii')
        self.send_response(code)
        self.send_header('Content-Type', 'text/plain')
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        # through a proxy the request names the whole URL; only its path counts
        if urllib.parse.urlsplit(self.path).path.endswith('_demo.txt'):
            with open(self.server.version_file) as f:
                lines = [l.strip() for l in f if not l.startswith('#')]
            self.answer(200, '\n'.join(lines).strip())
        else:
            self.answer(404, 'not found')

    def do_POST(self):
        body = self.rfile.read(int(self.headers.get('Content-Length', 0))).decode('ascii')
        if not urllib.parse.urlsplit(self.path).path.endswith('/ErrorReport.aspx'):
            self.answer(404, 'not found')
            return
        report = urllib.parse.parse_qs(body).get('ReportText', [''])[0]
        os.makedirs(self.server.report_dir, exist_ok=True)
        count = len(os.listdir(self.server.report_dir)) + 1
        with open(os.path.join(self.server.report_dir, 'report-%d.txt' % count), 'w') as f:
            f.write(report)
        self.answer(200, 'OK')


def main():
    parser = argparse.ArgumentParser()
    parser.add_argument('--port', type=int, default=8080)
    parser.add_argument('--version-file', default=os.path.join(HERE, 'version.txt'))
    parser.add_argument('--report-dir', default=os.path.join(HERE, 'reports'))
    args = parser.parse_args()
    server = ThreadingHTTPServer(('127.0.0.1', args.port), Handler)
    server.version_file = args.version_file
    server.report_dir = args.report_dir
    print('listening on %d' % server.server_address[1], flush=True)
    server.serve_forever()


if __name__ == '__main__':
    main()
