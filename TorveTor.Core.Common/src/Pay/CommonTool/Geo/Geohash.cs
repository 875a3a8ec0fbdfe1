/*
 * Decode halves the globe's latitude and longitude ranges once per bit to get a cell's bounds.
 * CalculateAdjacent moves the cell's centre by one cell size, wrapping longitude and holding
 * latitude at the poles. Encode then halves the ranges again around the new point, with the same
 * alphabet and bit order, until it reaches the input length.
 */
using System;
using System.Text;

namespace TorveTor.Core.Common.Pay.CommonTool.Geo
{
    /// <summary>
    /// Geohash neighbours (base-32 alphabet "0123456789bcdefghjkmnpqrstuvwxyz", bits alternate
    /// longitude, latitude, starting with longitude). CalculateAdjacent decodes the cell, steps
    /// one cell width or height and encodes the new centre at the same length.
    /// </summary>
    public static class Geohash
    {
        public enum Direction
        {
            Top = 0,
            Right = 1,
            Bottom = 2,
            Left = 3
        }

        private const string Base32 = "0123456789bcdefghjkmnpqrstuvwxyz";

        /// <summary>
        /// The cell next to hash in the given direction, same length. Stepping past 180
        /// degrees longitude wraps round; stepping past a pole stays in the polar row.
        /// An empty hash gives an empty string.
        /// </summary>
        public static string CalculateAdjacent(string hash, Direction direction)
        {
            if (string.IsNullOrEmpty(hash))
            {
                return string.Empty;
            }
            // Base32 holds only lower-case letters, so an upper-case hash would fail in Decode
            // with an ArgumentException; the result comes back in lower case too.
            hash = hash.ToLowerInvariant();
            double latMin, latMax, lonMin, lonMax;
            Decode(hash, out latMin, out latMax, out lonMin, out lonMax);

            // One full cell size from the centre lands on the neighbour's centre, away from any
            // boundary. E.g. "0" spans lon -180..-135 and lat -90..-45, giving centre lat -67.5,
            // lon -157.5 and a 45 by 45 degree cell.
            double lat = (latMin + latMax) / 2;
            double lon = (lonMin + lonMax) / 2;
            double latStep = latMax - latMin;
            double lonStep = lonMax - lonMin;

            switch (direction)
            {
                case Direction.Top: lat += latStep; break;
                case Direction.Bottom: lat -= latStep; break;
                case Direction.Right: lon += lonStep; break;
                case Direction.Left: lon -= lonStep; break;
            }

            // Left of "0" gives lon -202.5, which wraps to 157.5 and encodes to "p"; Right gives
            // -112.5, which encodes to "1".
            if (lon > 180) { lon -= 360; }
            if (lon < -180) { lon += 360; }
            // Past a pole the latitude goes back to the cell's own centre, so Top of a
            // northernmost cell returns the input hash itself.
            if (lat > 90) { lat = (latMin + latMax) / 2; }
            if (lat < -90) { lat = (latMin + latMax) / 2; }

            return Encode(lat, lon, hash.Length);
        }

        private static void Decode(string hash, out double latMin, out double latMax, out double lonMin, out double lonMax)
        {
            latMin = -90; latMax = 90;
            lonMin = -180; lonMax = 180;
            // isLon carries across characters: each character holds five bits, an odd count, so
            // consecutive characters start on alternating axes.
            bool isLon = true;
            foreach (char c in hash)
            {
                int cd = Base32.IndexOf(c);
                if (cd < 0)
                {
                    throw new ArgumentException("Invalid geohash character: " + c, "hash");
                }
                // Bits are read from the most significant (16) down; a 1 keeps the upper half of
                // the current range and a 0 the lower half.
                for (int mask = 16; mask > 0; mask >>= 1)
                {
                    bool bit = (cd & mask) != 0;
                    if (isLon)
                    {
                        double mid = (lonMin + lonMax) / 2;
                        if (bit) { lonMin = mid; } else { lonMax = mid; }
                    }
                    else
                    {
                        double mid = (latMin + latMax) / 2;
                        if (bit) { latMin = mid; } else { latMax = mid; }
                    }
                    isLon = !isLon;
                }
            }
        }

        private static string Encode(double lat, double lon, int length)
        {
            double latMin = -90, latMax = 90;
            double lonMin = -180, lonMax = 180;
            var sb = new StringBuilder(length);
            bool isLon = true;
            int bits = 0, cd = 0;
            while (sb.Length < length)
            {
                if (isLon)
                {
                    double mid = (lonMin + lonMax) / 2;
                    // A value exactly on the midpoint goes to the upper half, as a 1 bit does in
                    // Decode.
                    if (lon >= mid) { cd = (cd << 1) | 1; lonMin = mid; } else { cd <<= 1; lonMax = mid; }
                }
                else
                {
                    double mid = (latMin + latMax) / 2;
                    if (lat >= mid) { cd = (cd << 1) | 1; latMin = mid; } else { cd <<= 1; latMax = mid; }
                }
                isLon = !isLon;
                // Every five bits become one character, then the accumulator restarts.
                if (++bits == 5)
                {
                    sb.Append(Base32[cd]);
                    bits = 0;
                    cd = 0;
                }
            }
            return sb.ToString();
        }
    }
}
