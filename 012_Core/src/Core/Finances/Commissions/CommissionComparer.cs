/*
 * Decides whether one commission row is cheaper or dearer than another, where a row carries a
 * fixed percentage and may also carry a profile of amount ranges. LessThen and MoreThen first
 * place nulls, then branch on which sides have a profile. Two fixed rows compare their percentages
 * directly. Two profiles are compared at the points both report. A mixed pair checks each profile
 * row's commission at its range ends against the fixed percentage of those amounts. The
 * profile-against-profile checks take the current time once and pass it to both profiles when
 * picking a row.
 */
using System;
using System.Linq;
using Core.Finances.Commissions.Model;

namespace Core.Finances.Commissions
{
    public static class CommissionComparer
    {
        public static Boolean LessThen(CommissionRow a, CommissionRow b)
        {
            // A null row ranks below any non-null row, and two nulls are neither less nor more.
            if (a == null && b == null) return false;
            if (a == null && b != null) return true;
            if (a != null && b == null) return false;

            if (a.Profile == null && b.Profile == null) return a.FixedCommission < b.FixedCommission;
            if (a.Profile != null && b.Profile != null) return CheckLessThen(a.Profile, b.Profile);
            // In the mixed case the fixed commission acts as a percentage: a fixed 2 against a row
            // ending at 500 gives a bound of 2 * 500 * 0.01 = 10.
            if (a.Profile != null && b.Profile == null) return CheckLessThen(a.Profile, b.FixedCommission);
            if (a.Profile == null && b.Profile != null) return !CheckMoreThen(a.FixedCommission, b.Profile);

            return false;
        }

        public static Boolean MoreThen(CommissionRow a, CommissionRow b)
        {
            if (a == null && b == null) return false;
            if (a == null && b != null) return false;
            if (a != null && b == null) return true;

            if (a.Profile == null && b.Profile == null) return a.FixedCommission > b.FixedCommission;
            if (a.Profile != null && b.Profile != null) return CheckMoreThen(a.Profile, b.Profile);
            if (a.Profile != null && b.Profile == null) return !CheckLessThen(a.Profile, b.FixedCommission);
            if (a.Profile == null && b.Profile != null) return CheckMoreThen(a.FixedCommission, b.Profile);

            return false;
        }

        private static Boolean CheckLessThen(Profile a, Profile b)
        {
            int aCount = a.ProfileRows.Count;
            int bCount = b.ProfileRows.Count;

            // Both profiles need at least one row, ordered by amount, or the indexing throws; a is
            // not cheaper unless its amount span lies inside b's span.
            if (a.ProfileRows[0].FromAmount < b.ProfileRows[0].FromAmount) return false;
            if (a.ProfileRows[aCount-1].ToAmount > b.ProfileRows[bCount-1].ToAmount) return false;

            // Merges the points both profiles report, drops duplicates and sorts them, then
            // compares the two commissions at each point.
            var points = (a.GetPoints().Union(b.GetPoints())).OrderBy(item => item).ToList();
            var currentDate = DateTime.Now;

            foreach (var point in points)
            {
                var aRow = a.ExecuteSubprofile(point, currentDate);
                var bRow = b.ExecuteSubprofile(point, currentDate);

                // A point where either profile has no applicable row is skipped rather than
                // counted against a.
                if (aRow == null || bRow == null) continue;

                if (aRow.GetCommission(point) > bRow.GetCommission(point)) return false;
            }

            return true;
        }

        private static Boolean CheckLessThen(Profile a, decimal bFixed)
        {
            var currentDate = DateTime.Now;

            // Only the two ends of each row are checked; a row passes when its commission at both
            // ends is at or below the fixed percentage of that amount.
            foreach (var ROW in a.ProfileRows)
            {
                if (ROW.GetCommission(ROW.FromAmount) > bFixed * ROW.FromAmount * 0.01M) return false;
                if (ROW.GetCommission(ROW.ToAmount) > bFixed * ROW.ToAmount * 0.01M) return false;
            }

            return true;
        }

        private static Boolean CheckMoreThen(Profile a, Profile b)
        {
            int aCount = a.ProfileRows.Count;
            int bCount = b.ProfileRows.Count;

            // Mirror of the profile-versus-profile check: here b's span must lie inside a's span.
            if (b.ProfileRows[0].FromAmount < a.ProfileRows[0].FromAmount) return false;
            if (b.ProfileRows[bCount - 1].ToAmount > a.ProfileRows[aCount - 1].ToAmount) return false;

            var points = (a.GetPoints().Union(b.GetPoints())).OrderBy(item => item).ToList();
            var currentDate = DateTime.Now;

            foreach (var point in points)
            {
                var aRow = a.ExecuteSubprofile(point, currentDate);
                var bRow = b.ExecuteSubprofile(point, currentDate);

                if (aRow == null || bRow == null) continue;

                if (aRow.GetCommission(point) < bRow.GetCommission(point)) return false;
            }

            return true;
        }

        private static Boolean CheckMoreThen(decimal aFixed, Profile b)
        {
            var currentDate = DateTime.Now;

            // Each row of b is tested at both ends against aFixed taken as a percentage of that
            // amount; any row charging more gives false.
            foreach (var ROW in b.ProfileRows)
            {
                if (ROW.GetCommission(ROW.FromAmount) > aFixed * ROW.FromAmount*0.01M) return false;
                if (ROW.GetCommission(ROW.ToAmount) > aFixed * ROW.ToAmount*0.01M) return false;
            }

            return true;
        }
    }
}
