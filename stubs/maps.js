// Stand-in for Google's Distance Matrix API (GET .../distancematrix/json?origins=&destinations=a|b&mode=&key=),
// for running and testing the API on one machine, on 127.0.0.1:MAPS_PORT (5081). A place given as "lat,lng" is used
// as it is, an address by the 5-digit ZIP code in it; distance is the great-circle distance, duration comes from a
// fixed average speed per mode.
const http = require('http');
const zipcodes = require('zipcodes');

const METRES_PER_SECOND = { driving: 15, transit: 8, bicycling: 4.5, walking: 1.4 };

function locate(place) {
  const point = /^\s*(-?\d+(?:\.\d+)?)\s*,\s*(-?\d+(?:\.\d+)?)\s*$/.exec(place);
  if (point) return { latitude: Number(point[1]), longitude: Number(point[2]) };
  const zip = place.match(/\b\d{5}\b/g);
  return zip && zipcodes.lookup(zip[zip.length - 1]);
}

function metresBetween(a, b) {
  const rad = d => (d * Math.PI) / 180;
  const h = Math.sin(rad(b.latitude - a.latitude) / 2) ** 2
    + Math.cos(rad(a.latitude)) * Math.cos(rad(b.latitude)) * Math.sin(rad(b.longitude - a.longitude) / 2) ** 2;
  return 2 * 6371000 * Math.asin(Math.sqrt(h));
}

function durationText(seconds) {
  const minutes = Math.max(1, Math.round(seconds / 60)), hours = Math.floor(minutes / 60), rest = minutes % 60;
  const mins = `${rest} min${rest === 1 ? '' : 's'}`;
  return hours ? `${hours} hour${hours === 1 ? '' : 's'}${rest ? ' ' + mins : ''}` : mins;
}

http.createServer((req, res) => {
  const url = new URL(req.url, 'http://127.0.0.1');
  const list = name => (url.searchParams.get(name) || '').split('|');
  const speed = METRES_PER_SECOND[url.searchParams.get('mode') || 'driving'] || METRES_PER_SECOND.driving;
  const destinations = list('destinations').map(locate);
  const rows = list('origins').map(origin => ({
    elements: destinations.map(to => {
      const from = locate(origin);
      if (!from || !to) return { status: 'NOT_FOUND' };
      const metres = Math.round(metresBetween(from, to)), seconds = Math.round(metres / speed);
      return {
        distance: { text: `${(metres / 1609.344).toFixed(1)} mi`, value: metres },
        duration: { text: durationText(seconds), value: seconds },
        status: 'OK'
      };
    })
  }));
  res.writeHead(url.pathname.endsWith('/distancematrix/json') ? 200 : 404, { 'Content-Type': 'application/json' });
  res.end(JSON.stringify({ destination_addresses: list('destinations'), origin_addresses: list('origins'), rows, status: 'OK' }));
}).listen(Number(process.env.MAPS_PORT || 5081), '127.0.0.1', () => console.log('Distance Matrix stand-in listening'));
