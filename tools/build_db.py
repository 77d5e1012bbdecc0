#!/usr/bin/env python3
"""Builds StreamingAssets/Archery_config.db from StreamingAssets/Archery_config.sql:
the SQLite database, LZMA-compressed in the .lzma layout (5 property bytes, 8-byte size, stream)
that DataUpdater decompresses. Run from anywhere: python3 tools/build_db.py"""
import lzma, os, sqlite3, tempfile

assets = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "StreamingAssets")
with tempfile.TemporaryDirectory() as tmp:
    path = os.path.join(tmp, "Archery_config.sqlite")
    db = sqlite3.connect(path)
    with open(os.path.join(assets, "Archery_config.sql"), encoding="utf-8") as sql:
        db.executescript(sql.read())
    db.close()
    with open(path, "rb") as f:
        data = f.read()
# FORMAT_ALONE writes the size as unknown (-1) and ends the stream with the end marker.
with open(os.path.join(assets, "Archery_config.db"), "wb") as f:
    f.write(lzma.compress(data, format=lzma.FORMAT_ALONE))
