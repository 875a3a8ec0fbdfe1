/*
 * Computes great-circle distances in metres between latitude/longitude pairs given in degrees, and
 * expands a geohash cell into its 3x3 neighbourhood. ComputeDistance converts all four inputs to
 * radians with ConvertDegreesToRadians, takes the differences, and combines them through HaverSin
 * using the haversine formula on a sphere of fixed radius. GetGeoHashExpand gets every neighbour
 * from Geohash.CalculateAdjacent.
 */
using System;
using System.Collections.Generic;

namespace TorveTor.Core.Common.Pay.CommonTool.Geo {
    /// <summary>
    /// 地理位置（地图上的距离）计算类
    /// </summary>
    public static class GeographyHelper {

        /// <summary>
        /// Kilometres. ComputeDistance multiplies its result by 1000, so changing this value scales
        /// every returned distance in proportion. It is static and not readonly, so all callers
        /// share it.
        /// </summary>
        private static double EARTH_RADIUS = 6371.393; //地球平均半径(千米)

        /// <summary>
        /// 计算两点的Geo距离(采用 Haversine 算法)
        /// </summary>
        /// <param name="lat1">第一点纬度</param>
        /// <param name="lon1">第一点经度</param>
        /// <param name="lat2">第二点纬度</param>
        /// <param name="lon2">第二点经度</param>
        /// <returns>返回距离，单位 米</returns>
        public static double ComputeDistance(double lat1, double lon1, double lat2, double lon2) {
            lat1 = ConvertDegreesToRadians(lat1);
            lon1 = ConvertDegreesToRadians(lon1);
            lat2 = ConvertDegreesToRadians(lat2);
            lon2 = ConvertDegreesToRadians(lon2);
            // Math.Abs does not change the result, because HaverSin squares a sine and sin² of θ/2
            // is the same for θ and −θ.
            double vLon = Math.Abs(lon1 - lon2);
            double vLat = Math.Abs(lat1 - lat2);
            // h is the haversine of the central angle between the two points. Identical points
            // give h = 0 and a distance of 0.
            double h = HaverSin(vLat) + Math.Cos(lat1) * Math.Cos(lat2) * HaverSin(vLon);
            // Example: two points on the equator one degree of longitude apart give vLon ≈
            // 0.0174533 rad, h ≈ 7.615e-5 and asin(sqrt h) ≈ 0.0087266. The distance is 2 ×
            // 6371.393 × 0.0087266 × 1000 ≈ 111,201 m.
            var distance = (2 * EARTH_RADIUS * Math.Asin(Math.Sqrt(h))) * 1000;    //单位米
            return distance;
        }

        /// <summary>
        /// HaverSin公式 计算圆心角
        /// </summary>
        /// <param name="theta"></param>
        /// <returns></returns>
        private static double HaverSin(double theta) {
            // sin²(θ/2), which equals (1 − cos θ) / 2.
            var v = Math.Sin(theta / 2);
            return v * v;
        }

        /// <summary>
        /// 角度 -> 弧度
        /// </summary>
        /// <param name="degrees"></param>
        /// <returns></returns>
        private static double ConvertDegreesToRadians(double degrees) {
            // Example: 180 degrees gives π and 90 degrees gives π/2.
            return degrees * Math.PI / 180;
        }

        /// <summary>
        /// 弧度 -> 角度
        /// </summary>
        /// <param name="radian"></param>
        /// <returns></returns>
        private static double ConvertRadiansToDegrees(double radian) {
            // Inverse of ConvertDegreesToRadians, so π gives 180.
            return radian * 180.0 / Math.PI;
        }

        /// <summary>
        /// 获取位置编码(需要匹配 3x3 的所有编码)
        /// </summary>
        /// <param name="geohash"></param>
        /// <returns></returns>
        public static List<string> GetGeoHashExpand(string geohash) {
            string top = Geohash.CalculateAdjacent(geohash, Geohash.Direction.Top);
            string bottom = Geohash.CalculateAdjacent(geohash, Geohash.Direction.Bottom);
            string left = Geohash.CalculateAdjacent(geohash, Geohash.Direction.Left);
            string right = Geohash.CalculateAdjacent(geohash, Geohash.Direction.Right);
            // Corner cells are reached in two steps, first sideways and then vertically from the
            // left or right neighbour.
            string leftTop = Geohash.CalculateAdjacent(left, Geohash.Direction.Top);
            string rightTop = Geohash.CalculateAdjacent(right, Geohash.Direction.Top);
            string leftBottom = Geohash.CalculateAdjacent(left, Geohash.Direction.Bottom);
            string rightBottom = Geohash.CalculateAdjacent(right, Geohash.Direction.Bottom);
            // Nine entries in this fixed order: centre, top, bottom, left, right, leftTop,
            // rightTop, leftBottom, rightBottom. The list is not deduplicated.
            return new List<string>() {
                    geohash,
                    top,
                    bottom,
                    left,
                    right,
                    leftTop,
                    rightTop,
                    leftBottom,
                    rightBottom,
                };
        }
    }
}
