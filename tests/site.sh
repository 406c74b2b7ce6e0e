#!/bin/bash
# Through the running site: starts ./start.sh on a free port and does the jobs with curl, as a
# browser posts them. Adds one code, named for this run, to src/App_Data/Billing.db.
cd "$(dirname "$0")/.."
export PORT=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
WORK=$(mktemp -d)
./start.sh > "$WORK/site.log" 2>&1 &
SITE=$!
trap 'kill $SITE; wait $SITE; rm -rf "$WORK"' EXIT
URL=http://127.0.0.1:$PORT
for i in $(seq 120); do curl -sf -o /dev/null "$URL/AlertDefinitionSetup.aspx" && break; sleep 1; done
FAILED=0
PAGE=$WORK/page.html
# request PAGE [curl arguments]: the page's answer, after redirects, goes to $PAGE
request() {
  local l_ViewState=$(sed -n 's/.*id="__VIEWSTATE" value="\([^"]*\)".*/\1/p' "$PAGE" 2>/dev/null)
  curl -s -L -c "$WORK/cookies" -b "$WORK/cookies" "$URL/$1" ${l_ViewState:+--data-urlencode "__VIEWSTATE=$l_ViewState"} "${@:2}" > "$PAGE.new"
  mv "$PAGE.new" "$PAGE"
}
tree() { request AlertDefinitionSetup.aspx -d __EVENTTARGET=trAlertDefs --data-urlencode "__EVENTARGUMENT=$1" -d ebKeyword=; }
check() {
  if grep -q -- "$2" "$PAGE"; then echo "ok: $1"; else echo "FAILED: $1 (no $2)"; FAILED=1; fi
}

CODE=SITE$(date +%s)
request AlertDefinitionSetup.aspx
for TYPE in "Add Payment" "Authorization for Payment" "Batch Payment Posting" "Load Account"; do
  check "the setup screen lists $TYPE" ">$TYPE</a>"
done
tree "ShowCreateAlertWindow|BatchPaymentPosting"
check "the create window opens" "Create Alert Definition"
request AlertDefinitionCreateModify.aspx -d ebAlertCode=${CODE,,} -d ebEffectiveDate=2026-12-13 -d button1=Save
tree "LoadChildrenRule|BatchPaymentPosting"
check "the new code shows under its type" ">$CODE</a>"
KEY=$(sed -n "s/.*OnClickNode|\([0-9]*\)&#39;)\">$CODE<.*/\1/p" "$PAGE")
tree "OnClickNode|BatchPaymentPosting"
check "clicking the type shows the grid" "Select|$KEY&#39;"
tree "OnClickNode|$KEY"
check "clicking the code shows its details" "value=\"$CODE\" readonly"
tree "ShowChangeAlertTypeWindow|$KEY"
check "the change-type window opens from the code's menu" "selected=\"selected\" value=\"BatchPaymentPosting\""
[ $FAILED = 0 ] && echo "1 passed, 0 failed" || { echo "0 passed, 1 failed"; cat "$WORK/site.log"; }
exit $FAILED
