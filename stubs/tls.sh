#!/bin/sh
# Stand-in for a TLS IRC host: makes a certificate for "localhost" that Mono trusts (cert-sync,
# as root) and an untrusted one, then starts the two TLS ngircd of stubs/.
set -e
d=/tmp/irchat-tls
mkdir -p $d
cd "$(dirname "$0")"
for n in localhost refus; do
  openssl req -x509 -newkey rsa:2048 -nodes -days 2 -subj "/CN=localhost" \
    -addext "subjectAltName=DNS:localhost" -keyout $d/$n.key -out $d/$n.crt 2>/dev/null
done
chmod 644 $d/*.key
cat /etc/ssl/certs/ca-certificates.crt $d/localhost.crt > $d/bundle.crt 2>/dev/null || cp $d/localhost.crt $d/bundle.crt
cert-sync --quiet $d/bundle.crt
ngircd -f ngircd-tls.conf
ngircd -f ngircd-tls-refus.conf
