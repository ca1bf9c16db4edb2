"""Weather service pages of the stand-in server (server.py): find.aspx and data.aspx.

Stand-in for the outside weather service the weather control (ALVEVAN.Weather,
MsnWeatherDataProvider) asks.
find.aspx?weasearchstr=TEXT lists the places of the table below whose name contains TEXT;
data.aspx?weasearchstr=ENTITYID gives the current weather and a five-day forecast for that place,
in Fahrenheit, computed from its latitude and longitude and the date; an unknown id gets no
elements. Each page takes the query dict and returns XML text.
"""
import math
import zlib
from datetime import datetime, timedelta, timezone
from xml.sax.saxutils import quoteattr

# entityId, "City, State, Country" (no state: "City, Country"), zip code, latitude, longitude.
# Beijing's id is the one the client's default place (MsnLocation) carries.
PLACES = [
    ("WP|Ob2SxP6p5vxSoaPL994hUWJXhAicTbfcrnMi2tZIBYY,secn", "Beijing, China", "100000", 39.9125, 116.3888),
    ("ST|shanghai,secn", "Shanghai, China", "200000", 31.2304, 121.4737),
    ("ST|guangzhou,secn", "Guangzhou, Guangdong, China", "510000", 23.1291, 113.2644),
    ("ST|shenzhen,secn", "Shenzhen, Guangdong, China", "518000", 22.5431, 114.0579),
    ("ST|hangzhou,secn", "Hangzhou, Zhejiang, China", "310000", 30.2741, 120.1551),
    ("ST|seattle,secn", "Seattle, WA, United States", "98101", 47.6062, -122.3321),
    ("ST|portland-or,secn", "Portland, OR, United States", "97201", 45.5152, -122.6784),
    ("ST|portland-me,secn", "Portland, ME, United States", "04101", 43.6591, -70.2568),
    ("ST|paris,secn", "Paris, Ile-de-France, France", "", 48.8566, 2.3522),
]

# sky code -> sky text
SKIES = [(32, "Sunny"), (34, "Mostly Sunny"), (30, "Partly Cloudy"), (26, "Cloudy"),
         (20, "Fog"), (11, "Light Rain"), (12, "Rain"), (14, "Light Snow"), (4, "T-Storms")]
COMPASS = ["N", "NNE", "NE", "ENE", "E", "ESE", "SE", "SSE", "S", "SSW", "SW", "WSW", "W", "WNW", "NW", "NNW"]


def _num(key, day, mod):
    """A number 0..mod-1 fixed by the place and the day."""
    return zlib.crc32(("%s|%s" % (key, day.isoformat())).encode("utf-8")) % mod


def _mean_f(lat, day):
    """Mean temperature in Fahrenheit: colder away from the equator, seasons flipped in the south."""
    season = math.cos(2 * math.pi * (day.timetuple().tm_yday - 200) / 365.0)
    return 80 - 0.6 * abs(lat) + 0.6 * lat * season


def _sky(key, day, mean):
    code, text = SKIES[_num(key, day, len(SKIES))]
    if code == 14 and mean > 40:  # no snow on warm days
        code, text = 11, "Light Rain"
    return code, text


def find(query):
    text = query.get("weasearchstr", "").strip().lower()
    items = []
    for entity, name, zipcode, lat, lon in PLACES:
        if text and text in name.lower():
            items.append("  <weatherLocation weatherlocationname=%s zipcode=%s lat=%s long=%s entityId=%s/>" % (
                quoteattr(name), quoteattr(zipcode), quoteattr(str(lat)), quoteattr(str(lon)), quoteattr(entity)))
    return "<?xml version=\"1.0\"?>\n<weatherdata>\n%s\n</weatherdata>\n" % "\n".join(items)


def data(query):
    entity = query.get("weasearchstr", "")
    place = next((p for p in PLACES if p[0] == entity), None)
    if place is None:
        return "<?xml version=\"1.0\"?>\n<weatherdata></weatherdata>\n"
    _, name, _, lat, lon = place
    now = datetime.now(timezone.utc) + timedelta(hours=lon / 15.0)  # the place's solar time
    today = now.date()
    mean = _mean_f(lat, today)
    hourly = -8 * math.cos(2 * math.pi * (now.hour - 3) / 24.0)  # coolest before dawn
    temp = round(mean + hourly + _num(entity, today, 7) - 3)
    wind = 2 + _num(entity + "wind", today, 20)
    code, text = _sky(entity, today, mean)
    lines = ['  <weather weatherlocationname=%s>' % quoteattr(name),
             '    <current temperature="%d" feelslike="%d" humidity="%d" precip="%d" skytext=%s skycode="%d"'
             ' windspeed="%d mph %s" observationtime="%s" date="%s"/>' % (
                 temp, temp - wind // 5, 30 + _num(entity + "hum", today, 60), _num(entity + "pre", today, 100),
                 quoteattr(text), code, wind, COMPASS[_num(entity + "dir", today, 16)],
                 now.strftime("%H:%M:%S"), today.isoformat())]
    for n in range(5):
        day = today + timedelta(days=n)
        mean = _mean_f(lat, day) + _num(entity, day, 7) - 3
        code, text = _sky(entity, day, mean)
        lines.append('    <forecast low="%d" high="%d" precip="%d" skytext=%s skycode="%d" date="%s"/>' % (
            round(mean - 8), round(mean + 8), _num(entity + "pre", day, 100), quoteattr(text), code, day.isoformat()))
    lines.append("  </weather>")
    return "<?xml version=\"1.0\"?>\n<weatherdata>\n%s\n</weatherdata>\n" % "\n".join(lines)


PAGES = {"find.aspx": find, "data.aspx": data}
