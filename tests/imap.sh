#!/usr/bin/env bash
# Starts or stops the local IMAP server (Debian's dovecot) that the upload tests write to:
#   bash tests/imap.sh start <dir>   writes <dir>/dovecot.conf from tests/data/dovecot.conf and
#                                    starts dovecot with it; everything it keeps lives under <dir>
#   bash tests/imap.sh stop <dir>    stops that instance
# It listens on WELNELIX_IMAP_HOST (default 127.0.0.1), port WELNELIX_IMAP_PORT (default 10143),
# with the users of tests/data/users and no SSL. Mail processes run as the calling user, or as
# nobody for root (dovecot refuses mail access as root), which then gets the mail folder and a
# way through <dir>.
set -u
action=${1:-}
dir=${2:-}
[ -n "$action" ] && [ -n "$dir" ] || { echo "usage: $0 start|stop <dir>" >&2; exit 2; }
data=$(cd "$(dirname "$0")/data" && pwd)
host=${WELNELIX_IMAP_HOST:-127.0.0.1}
port=${WELNELIX_IMAP_PORT:-10143}
conf=$dir/dovecot.conf

case "$action" in
start)
    mkdir -p "$dir/run" "$dir/state" "$dir/mail"
    dir=$(cd "$dir" && pwd)
    conf=$dir/dovecot.conf
    uid=$(id -u) gid=$(id -g)
    if [ "$uid" = 0 ]; then
        uid=$(id -u nobody) gid=$(id -g nobody)
        chown "$uid:$gid" "$dir/mail"
        chmod a+x "$dir" "$(dirname "$dir")"
    fi
    sed -e "s|@DIR@|$dir|g" -e "s|@DATA@|$data|g" -e "s|@HOST@|$host|g" -e "s|@PORT@|$port|g" \
        -e "s|@UID@|$uid|g" -e "s|@GID@|$gid|g" "$data/dovecot.conf" > "$conf"
    dovecot -c "$conf" || exit 1
    # Ready when the port answers.
    for _ in $(seq 1 50); do
        (exec 3<>"/dev/tcp/$host/$port") 2>/dev/null && exit 0
        sleep 0.2
    done
    echo "dovecot does not answer on $host:$port (log: $dir/dovecot.log)" >&2
    exit 1
    ;;
stop)
    [ -f "$conf" ] || exit 0
    doveadm -c "$conf" stop 2>/dev/null || { [ -f "$dir/run/master.pid" ] && kill "$(cat "$dir/run/master.pid")"; }
    ;;
*)
    echo "usage: $0 start|stop <dir>" >&2
    exit 2
    ;;
esac
