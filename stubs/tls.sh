#!/bin/sh
# Stand-in for a TLS IRC host: makes a certificate for "localhost" that Mono trusts (cert-sync,
# as root) and an untrusted one, then starts the two TLS ngircd of stubs/.
set -e
d=/tmp/irchat-tls
mkdir -p $d
cd "$(dirname "$0")"
for n in localhost refus; do
  # A subject of its own each time, so that a certificate left in Mono's store by an earlier
  # run is never taken for this one; the host name is in subjectAltName.
  openssl req -x509 -newkey rsa:2048 -nodes -days 2 -subj "/O=IrChat $n $(date +%s%N)/CN=localhost" \
    -addext "subjectAltName=DNS:localhost" -keyout $d/$n.key -out $d/$n.crt 2>/dev/null
done
chmod 644 $d/*.key
cat /etc/ssl/certs/ca-certificates.crt $d/localhost.crt > $d/bundle.crt 2>/dev/null || cp $d/localhost.crt $d/bundle.crt
cert-sync --quiet $d/bundle.crt
ngircd -f ngircd-tls.conf
ngircd -f ngircd-tls-refus.conf
