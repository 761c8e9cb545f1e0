#!/usr/bin/env bash
# Puts what the README's start needs into the program's data folder: the sample Visma company (stand-in),
# settings that point at it, blank placeholder label templates and an SSCC number series.
set -euo pipefail
here=$(cd "$(dirname "$0")" && pwd)
data=/usr/share/DraraLix/ArtikelEtikett
company="$data/Foretag/Exempel"

mkdir -p "$data/Etiketter" "$data/Foretag"
rm -rf "$company"
cp -r "$here/AdkNet4Wrapper/SampleCompany" "$company"
touch "$data/Etiketter/ArtikelEtikett.btw" "$data/Etiketter/OrderEtikett.btw" "$data/Etiketter/SSCC.btw"

cat > "$data/ArtikelEtikett.config" <<XML
<?xml version="1.0" encoding="utf-8"?>
<ArrayOfArtikelEtikettSettings>
  <ArtikelEtikettSettings>
    <CompanyPath>$company</CompanyPath>
    <GS1CompanyPrefix>7350053</GS1CompanyPrefix>
    <LastWebUpdateCheck>$(date +%Y-%m-%dT%H:%M:%S)</LastWebUpdateCheck>
  </ArtikelEtikettSettings>
</ArrayOfArtikelEtikettSettings>
XML

rm -f "$data/ArtikelEtikett.db"
sqlite3 "$data/ArtikelEtikett.db" < "$here/../src/ArtikelEtikett/SSCCID.sql"
sqlite3 "$data/ArtikelEtikett.db" "INSERT INTO SSCCID (LastID, IDStart, IDStop) VALUES (0, 1, 999999999);"
echo "Data folder ready: $data"
