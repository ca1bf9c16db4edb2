"""Weather service pages of the stand-in server (server.py): find.aspx and data.aspx."""

PAGES = {}
