#!/usr/bin/env bash
# Puts what the README's start needs into the program's data folder: the sample Visma company (stand-in),
# settings that point at it and at the LagerSystem stand-in (stubs/LagerSystemSql on 127.0.0.1,14330), blank
# placeholder label templates, an SSCC number series and the warehouse system's sample database.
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
    <LagerSystemConnection>
      <Server>127.0.0.1,14330</Server>
      <Database>LagerSystem</Database>
      <AuthMode>SqlServer</AuthMode>
      <Username>lager</Username>
    </LagerSystemConnection>
    <LastWebUpdateCheck>$(date +%Y-%m-%dT%H:%M:%S)</LastWebUpdateCheck>
  </ArtikelEtikettSettings>
</ArrayOfArtikelEtikettSettings>
XML

rm -f "$data/ArtikelEtikett.db"
sqlite3 "$data/ArtikelEtikett.db" < "$here/../src/ArtikelEtikett/SSCCID.sql"
sqlite3 "$data/ArtikelEtikett.db" "INSERT INTO SSCCID (LastID, IDStart, IDStop) VALUES (0, 1, 999999999);"
rm -f "$data/LagerSystem.db"
sqlite3 "$data/LagerSystem.db" < "$here/LagerSystemSql/LagerSystem.sql"
echo "Data folder ready: $data"
