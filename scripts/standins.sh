# Sourced by test.sh and start.sh: the settings that point the app, the tests and the backend at the
# stand-ins on this machine, and the start and stop of the mail and backend stand-ins.
ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
RUN_DIR=${MEDICINE_RUN_DIR:-$ROOT/.run}
mkdir -p "$RUN_DIR"
API_PORT=${MEDICINE_API_PORT:-5080}
export MEDICINE_SMTP_PORT=${MEDICINE_SMTP_PORT:-2465}
export MEDICINE_SMTP_HOST=localhost
export MEDICINE_API_URL=http://127.0.0.1:$API_PORT/api/
export MEDICINE_MAIL_DIR=$RUN_DIR/mail
# The mail stand-in's certificate, made when it starts, is the one the senders trust.
export SSL_CERT_FILE=$RUN_DIR/mail-standin.pem

wait_for() { # what, test command: waits up to 60 s
    for _ in $(seq 600); do eval "$2" && return 0; sleep 0.1; done
    echo "the $1 did not start; see $RUN_DIR" >&2
    return 1
}

start_standins() {
    rm -f "$SSL_CERT_FILE"
    dotnet "$ROOT/stubs/Mail/bin/Debug/net10.0/Mail.dll" "$MEDICINE_SMTP_PORT" "$MEDICINE_MAIL_DIR" "$SSL_CERT_FILE" >"$RUN_DIR/mail.log" 2>&1 &
    MAIL_PID=$!
    trap stop_standins EXIT
    wait_for "mail stand-in" '[ -s "$SSL_CERT_FILE" ]' || return 1
    dotnet "$ROOT/stubs/Backend/bin/Debug/net10.0/Backend.dll" --urls "http://127.0.0.1:$API_PORT" >"$RUN_DIR/backend.log" 2>&1 &
    BACKEND_PID=$!
    wait_for "backend stand-in" '(exec 3<>"/dev/tcp/127.0.0.1/$API_PORT") 2>/dev/null'
}

stop_standins() {
    kill "${BACKEND_PID:-}" "${MAIL_PID:-}" 2>/dev/null
    wait 2>/dev/null
    return 0
}
