/*
 * Keeps twelve cached rankings of world units, six per sex: five lists that each hold one pair of
 * grades (1–2 up to 9–10) and one overall list for grades above 1, each sorted by ComputeRankScore
 * from highest down. Each public getter returns its cached list, and when that list is empty it
 * calls RefreshFemaleRankings or RefreshMaleRankings, which clears and rebuilds all six lists of
 * that sex from g.world.unit.GetUnits(false). The query methods choose a list by a band number (2,
 * 4, 6, 8, 10, or 100 for the overall list). They then look for the player, a given unit, the top
 * entry or a 1-based place. Methods that check a given unit first store its ID in the static
 * targetUnitId, which the IsTargetUnit predicate reads, so that write must come before the search.
 * The featured-unit methods filter a band for non-player units with no spouse, preferring those
 * with no lovers, and otherwise fall back to a fixed place in the band.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using StringTables;

namespace Game.Ui
{
    // 單件化類
    class BeautyRanking
    {
		/// <summary>
		/// 全服最美女
		/// </summary>
		private readonly List<WorldUnitBase> femaleRanked = new List<WorldUnitBase>();
		/// <summary>
		/// 全服最高顏女
		/// </summary>
		private readonly List<WorldUnitBase> femaleGrade1To2 = new List<WorldUnitBase>();
		/// <summary>
		/// 全服最高容女
		/// </summary>
		private readonly List<WorldUnitBase> femaleGrade3To4 = new List<WorldUnitBase>();
		/// <summary>
		/// 全服最高勇女
		/// </summary>
		private readonly List<WorldUnitBase> femaleGrade5To6 = new List<WorldUnitBase>();
		/// <summary>
		/// 全服最高時女
		/// </summary>
		private readonly List<WorldUnitBase> femaleGrade7To8 = new List<WorldUnitBase>();
		/// <summary>
		/// 全服最高拳女
		/// </summary>
		private readonly List<WorldUnitBase> femaleGrade9To10 = new List<WorldUnitBase>();
		/// <summary>
		/// 全服最美男
		/// </summary>
		private readonly List<WorldUnitBase> maleRanked = new List<WorldUnitBase>();
		/// <summary>
		/// 全服最高顏男
		/// </summary>
		private readonly List<WorldUnitBase> maleGrade1To2 = new List<WorldUnitBase>();
		/// <summary>
		/// 全服最高容男
		/// </summary>
		private readonly List<WorldUnitBase> maleGrade3To4 = new List<WorldUnitBase>();
		/// <summary>
		/// 全服最高勇男
		/// </summary>
		private readonly List<WorldUnitBase> maleGrade5To6 = new List<WorldUnitBase>();
		/// <summary>
		/// 全服最高時男
		/// </summary>
		private readonly List<WorldUnitBase> maleGrade7To8 = new List<WorldUnitBase>();
		/// <summary>
		/// 全服最高拳男
		/// </summary>
		private readonly List<WorldUnitBase> maleGrade9To10 = new List<WorldUnitBase>();
		/// <summary>
		/// Shared by the Target methods: each writes the ID of the unit it checks here before
		/// calling Exists(IsTargetUnit), because that predicate takes only the unit and cannot
		/// receive the ID as an argument. The value persists between calls. It starts from the same
		/// table string that IsUnmarried compares the spouse field with.
		/// </summary>
		private static string targetUnitId = StringTable.GetString6();
		/// <summary>
		/// Private so that InstanceHolder is the only place that creates an instance; every list
		/// lives on that one object, so all callers share one set of rankings.
		/// </summary>
		private BeautyRanking()
		{

		}

		/// <summary>
		/// Returns the one shared instance; the first call creates it, and later calls return the
		/// same object.
		/// </summary>
		public static BeautyRanking GetInstance()
		{
			// Reading this field the first time runs InstanceHolder's static constructor.
			return InstanceHolder.Instance;
		}

		/// <summary>
		/// The nested holder delays creating the instance until GetInstance first reads it, because
		/// a type's static constructor runs once, on first use of that type.
		/// </summary>
		private class InstanceHolder
		{
			internal static readonly BeautyRanking Instance;
			/// <summary>
			/// Runs once for the type, before Instance is first read, so every caller of
			/// GetInstance gets the same object.
			/// </summary>
			static InstanceHolder()
			{
				Instance = new BeautyRanking();
			}
		}

		/// <summary>
		/// 取得全服最美女
		/// </summary>
		/// <returns></returns>
		public List<WorldUnitBase> GetFemaleRankedUnits()
		{
			// Emptiness is the only signal that the cache needs building. A ranking with no
			// qualifying units therefore triggers a full female rebuild on every call, and that
			// rebuild also clears and refills the other five female lists.
			if (femaleRanked.Count == 0)
			{
				RefreshFemaleRankings();
			}
			// The cached list itself is returned, not a copy. A caller that keeps it sees it
			// cleared and refilled by a later refresh, and any change a caller makes alters the
			// ranking for everyone else.
			return femaleRanked;
		}
		/// <summary>
		/// 取得全服最高顏女
		/// </summary>
		/// <returns></returns>
		public List<WorldUnitBase> GetFemaleGrade1To2Units()
		{
			// Same lazy rule as GetFemaleRankedUnits: an empty grade 1–2 list rebuilds all six
			// female lists, not just this one.
			if (femaleGrade1To2.Count == 0)
			{
				RefreshFemaleRankings();
			}
			return femaleGrade1To2;
		}
		/// <summary>
		/// 取得全服最高容女
		/// </summary>
		/// <returns></returns>
		public List<WorldUnitBase> GetFemaleGrade3To4Units()
		{
			if (femaleGrade3To4.Count == 0)
			{
				RefreshFemaleRankings();
			}
			return femaleGrade3To4;
		}
		/// <summary>
		/// 取得全服最高勇女
		/// </summary>
		/// <returns></returns>
		public List<WorldUnitBase> GetFemaleGrade5To6Units()
		{
			if (femaleGrade5To6.Count == 0)
			{
				RefreshFemaleRankings();
			}
			return femaleGrade5To6;
		}
		/// <summary>
		/// 取得全服最高時女
		/// </summary>
		/// <returns></returns>
		public List<WorldUnitBase> GetFemaleGrade7To8Units()
		{
			if (femaleGrade7To8.Count == 0)
			{
				RefreshFemaleRankings();
			}
			return femaleGrade7To8;
		}
		/// <summary>
		/// 取得全服最高拳女
		/// </summary>
		/// <returns></returns>
		public List<WorldUnitBase> GetFemaleGrade9To10Units()
		{
			// This band uses the lower 340 threshold, so it can hold units that the overall list,
			// which needs 440, leaves out.
			if (femaleGrade9To10.Count == 0)
			{
				RefreshFemaleRankings();
			}
			return femaleGrade9To10;
		}
		/// <summary>
		/// 全服最美女
		/// </summary>
		public void RefreshFemaleRankings()
		{
			// All six lists are cleared before any is refilled, because each band is filled with
			// Add; without the clear, a second refresh would append to the previous result.
			femaleRanked.Clear();
			femaleGrade1To2.Clear();
			femaleGrade3To4.Clear();
			femaleGrade5To6.Clear();
			femaleGrade7To8.Clear();
			femaleGrade9To10.Clear();
			Logger.LogInfo(StringTable.GetString231());
			// 全服最高顏女
			foreach (WorldUnitBase p in g.world.unit.GetUnits(false).FindAll(new Func<WorldUnitBase, bool>(IsFemaleGrade1To2)))
			{
				// Each band walks the full unit collection again with its own predicate, so one
				// refresh makes six passes. The five band predicates accept disjoint grade pairs,
				// so a unit enters at most one band, but it may also enter the overall list.
				femaleGrade1To2.Add(p);
			}
			// Comparing q against p sorts from highest score down. For units scoring 520 and 500,
			// 500.CompareTo(520) is negative, so the 520 unit goes first. List.Sort is not stable,
			// so units with equal scores keep no fixed order between refreshes.
			femaleGrade1To2.Sort((p, q) => ComputeRankScore(q).CompareTo(ComputeRankScore(p)));
			// The count is logged before trimming, so it shows how many units qualified, not how
			// many are kept.
			Logger.LogInfo(StringTable.GetString232() + femaleGrade1To2.Count);
			// Keeps the 15 highest; with 20 qualifiers, RemoveRange(15, 5) drops indexes 15
			// through 19.
			if (femaleGrade1To2.Count > 15)
			{
				femaleGrade1To2.RemoveRange(15, femaleGrade1To2.Count - 15);
			}
			// 全服最高容女
			foreach (WorldUnitBase p in g.world.unit.GetUnits(false).FindAll(new Func<WorldUnitBase, bool>(IsFemaleGrade3To4)))
			{
				femaleGrade3To4.Add(p);
			}
			femaleGrade3To4.Sort((p, q) => ComputeRankScore(q).CompareTo(ComputeRankScore(p)));
			Logger.LogInfo(StringTable.GetString233() + femaleGrade3To4.Count);
			if (femaleGrade3To4.Count > 15)
			{
				femaleGrade3To4.RemoveRange(15, femaleGrade3To4.Count - 15);
			}
			// 全服最高勇女
			foreach (WorldUnitBase p in g.world.unit.GetUnits(false).FindAll(new Func<WorldUnitBase, bool>(IsFemaleGrade5To6)))
			{
				femaleGrade5To6.Add(p);
			}
			femaleGrade5To6.Sort((p, q) => ComputeRankScore(q).CompareTo(ComputeRankScore(p)));
			Logger.LogInfo(StringTable.GetString234() + femaleGrade5To6.Count);
			if (femaleGrade5To6.Count > 15)
			{
				femaleGrade5To6.RemoveRange(15, femaleGrade5To6.Count - 15);
			}
			// 全服最高時女
			foreach (WorldUnitBase p in g.world.unit.GetUnits(false).FindAll(new Func<WorldUnitBase, bool>(IsFemaleGrade7To8)))
			{
				femaleGrade7To8.Add(p);
			}
			femaleGrade7To8.Sort((p, q) => ComputeRankScore(q).CompareTo(ComputeRankScore(p)));
			Logger.LogInfo(StringTable.GetString235() + femaleGrade7To8.Count);
			if (femaleGrade7To8.Count > 15)
			{
				femaleGrade7To8.RemoveRange(15, femaleGrade7To8.Count - 15);
			}
			// 全服最高拳女
			foreach (WorldUnitBase p in g.world.unit.GetUnits(false).FindAll(new Func<WorldUnitBase, bool>(IsFemaleGrade9To10)))
			{
				femaleGrade9To10.Add(p);
			}
			femaleGrade9To10.Sort((p, q) => ComputeRankScore(q).CompareTo(ComputeRankScore(p)));
			Logger.LogInfo(StringTable.GetString236() + femaleGrade9To10.Count);
			if (femaleGrade9To10.Count > 15)
			{
				femaleGrade9To10.RemoveRange(15, femaleGrade9To10.Count - 15);
			}
			// 全服最美女
			foreach (WorldUnitBase p in g.world.unit.GetUnits(false).FindAll(new Func<WorldUnitBase, bool>(IsFemaleRanked)))
			{
				femaleRanked.Add(p);
			}
			// Same descending comparison, so index 0 of this list is the entry that
			// IsPlayerTopFemale and band 100 of IsTargetTopInFemaleGroup read.
			femaleRanked.Sort((p, q) => ComputeRankScore(q).CompareTo(ComputeRankScore(p)));
			Logger.LogInfo(StringTable.GetString237() + femaleRanked.Count);
			// The overall list keeps 30 entries instead of 15; with 42 qualifiers, RemoveRange(30,
			// 12) removes the rest.
			if (femaleRanked.Count > 30)
			{
				femaleRanked.RemoveRange(30, femaleRanked.Count - 30);
			}
			Logger.LogInfo(StringTable.GetString238());
			Logger.LogHighlight(StringTable.GetString239());
		}
		/// <summary>
		/// 全服最美女
		/// </summary>
		private static bool IsFemaleRanked(WorldUnitBase p)
		{
			// Overall list: a woman whose beauty plus GetUnitValue reaches 440 and whose grade is
			// above 1. For example, beauty 410 with a unit value of 30 gives 440 and qualifies at
			// grade 2, while the same unit at grade 1 goes only into the grade 1–2 band.
			return p.data.unitData.propertyData.sex == UnitSexType.Woman
				&& p.data.unitData.propertyData.beauty + WorldUnitExtensions.GetUnitValue(p) >= 440
				&& p.data.dynUnitData.curGrade > 1;
		}
		/// <summary>
		/// 顏女
		/// </summary>
		private static bool IsFemaleGrade1To2(WorldUnitBase p)
		{
			// The band predicates share the sex and 440 tests and differ only in the pair of
			// curGrade values they accept; a grade outside 1 to 10 matches none of them.
			return p.data.unitData.propertyData.sex == UnitSexType.Woman
				&& p.data.unitData.propertyData.beauty + WorldUnitExtensions.GetUnitValue(p) >= 440
				&& (p.data.dynUnitData.curGrade == 1 || p.data.dynUnitData.curGrade == 2);
		}
		/// <summary>
		/// 容女
		/// </summary>
		private static bool IsFemaleGrade3To4(WorldUnitBase p)
		{
			return p.data.unitData.propertyData.sex == UnitSexType.Woman
				&& p.data.unitData.propertyData.beauty + WorldUnitExtensions.GetUnitValue(p) >= 440
				&& (p.data.dynUnitData.curGrade == 3 || p.data.dynUnitData.curGrade == 4);
		}
		/// <summary>
		/// 勇女
		/// </summary>
		private static bool IsFemaleGrade5To6(WorldUnitBase p)
		{
			return p.data.unitData.propertyData.sex == UnitSexType.Woman
				&& p.data.unitData.propertyData.beauty + WorldUnitExtensions.GetUnitValue(p) >= 440
				&& (p.data.dynUnitData.curGrade == 5 || p.data.dynUnitData.curGrade == 6);
		}
		/// <summary>
		/// 時女
		/// </summary>
		private static bool IsFemaleGrade7To8(WorldUnitBase p)
		{
			return p.data.unitData.propertyData.sex == UnitSexType.Woman
				&& p.data.unitData.propertyData.beauty + WorldUnitExtensions.GetUnitValue(p) >= 440
				&& (p.data.dynUnitData.curGrade == 7 || p.data.dynUnitData.curGrade == 8);
		}
		/// <summary>
		/// 拳女
		/// </summary>
		private static bool IsFemaleGrade9To10(WorldUnitBase p)
		{
			// Only this band lowers the bar to 340. A grade 9 woman whose sum is 400 appears here
			// but not in the overall list, which still requires 440.
			return p.data.unitData.propertyData.sex == UnitSexType.Woman
				&& p.data.unitData.propertyData.beauty + WorldUnitExtensions.GetUnitValue(p) >= 340
				&& (p.data.dynUnitData.curGrade == 9 || p.data.dynUnitData.curGrade == 10);
		}

		/// <summary>
		/// 三型鼻
		/// </summary>
		private static bool HasFemaleNoseShape(WorldUnitBase p)
		{
			return p.data.unitData.propertyData.modelData.nose == 50008 || p.data.unitData.propertyData.modelData.nose == 50009;
		}
		/// <summary>
		/// 取得推薦女,優先未婚者,排除玩家
		/// </summary>
		/// <param name="band">4,6,8,10</param>
		/// <returns></returns>
		public WorldUnitBase GetFemaleFeaturedUnit(int band)
		{
			// Picks one unit from a band list. It prefers the first non-player with no spouse and
			// no lovers, then the first non-player with no spouse, then the fallback below. Band 2
			// has no case, so it and any other unlisted value use the grade 9–10 list, like band
			// 10.
			WorldUnitBase worldUnitBase;
			List<WorldUnitBase> selected;

			switch (band)
			{
				case 4://容
					selected = GetFemaleGrade3To4Units();
					break;

				case 6://勇
					selected = GetFemaleGrade5To6Units();
					break;

				case 8://時
					selected = GetFemaleGrade7To8Units();
					break;

				case 10://拳
					selected = GetFemaleGrade9To10Units();
					break;

				default:
					selected = GetFemaleGrade9To10Units();
					break;
			}
			// FindAll returns new lists, so the RemoveAll calls below change only these copies and
			// leave the cached band list intact. The order of the score sort is kept, so index 0
			// is the highest scorer that passes.
			List<WorldUnitBase> unmarried = selected.FindAll(IsUnmarried);
			List<WorldUnitBase> unattached = unmarried.FindAll(HasNoLovers);
			// The player is removed only after the filters; unattached is derived from unmarried
			// before this line, so both lists need their own removal.
			unmarried.RemoveAll(IsPlayer);
			unattached.RemoveAll(IsPlayer);
			// Example: a band ranked A, B, C, where A is married, B has no spouse but has a lover,
			// and C has neither. unattached is [C], so C is returned even though B ranks higher.
			if (unattached.Count > 0)
			{
				worldUnitBase = unattached[0];
			}
			else if (unmarried.Count > 0)
			{
				worldUnitBase = unmarried[0];
			}
			else
			{
				// Reached when no non-player unmarried candidate exists; takes the band's third
				// unit, which may be married, or null when the band is shorter or it is the player.
				worldUnitBase = selected.Count > 2 && !IsPlayer(selected[2]) ? selected[2] : null;
			}
			// Null is a possible result, as the fallback shows, so a caller must test for it
			// before use.
			return worldUnitBase;
		}
		/// <summary>
		/// 取得第二推薦女,優先未婚者,排除玩家
		/// </summary>
		/// <param name="band">4,6,8,10</param>
		/// <returns></returns>
		public WorldUnitBase GetFemaleSecondFeaturedUnit(int band)
		{
			// Mirrors GetFemaleFeaturedUnit but reads index 1 of each filtered list instead of
			// index 0, with the same band mapping and default.
			WorldUnitBase worldUnitBase;
			List<WorldUnitBase> selected;

			switch (band)
			{
				case 4://容
					selected = GetFemaleGrade3To4Units();
					break;

				case 6://勇
					selected = GetFemaleGrade5To6Units();
					break;

				case 8://時
					selected = GetFemaleGrade7To8Units();
					break;

				case 10://拳
					selected = GetFemaleGrade9To10Units();
					break;

				default:
					selected = GetFemaleGrade9To10Units();
					break;
			}
			List<WorldUnitBase> unmarried = selected.FindAll(IsUnmarried);
			List<WorldUnitBase> unattached = unmarried.FindAll(HasNoLovers);
			unmarried.RemoveAll(IsPlayer);
			unattached.RemoveAll(IsPlayer);
			// Example: with unattached [C, D] this returns D. With unattached empty and unmarried
			// [B, E], it falls through to unmarried[1], which is E.
			if (unattached.Count > 1)
			{
				worldUnitBase = unattached[1];
			}
			else if (unmarried.Count > 1)
			{
				worldUnitBase = unmarried[1];
			}
			else
			{
				// Same fallback as the first pick but one place lower.
				worldUnitBase = selected.Count > 3 && !IsPlayer(selected[3]) ? selected[3] : null;
			}
			// Null when neither filtered list has a second entry and the band has no fourth
			// non-player entry.
			return worldUnitBase;
		}

		/// <summary>
		/// 取得全服最美男
		/// </summary>
		/// <returns></returns>
		public List<WorldUnitBase> GetMaleRankedUnits()
		{
			// Same lazy rule as the female getters, but an empty male list rebuilds all six male
			// lists.
			if (maleRanked.Count == 0)
			{
				RefreshMaleRankings();
			}
			return maleRanked;
		}
		/// <summary>
		/// 取得全服最高顏男
		/// </summary>
		/// <returns></returns>
		public List<WorldUnitBase> GetMaleGrade1To2Units()
		{
			if (maleGrade1To2.Count == 0)
			{
				RefreshMaleRankings();
			}
			return maleGrade1To2;
		}
		/// <summary>
		/// 取得全服最高容男
		/// </summary>
		/// <returns></returns>
		public List<WorldUnitBase> GetMaleGrade3To4Units()
		{
			if (maleGrade3To4.Count == 0)
			{
				RefreshMaleRankings();
			}
			return maleGrade3To4;
		}
		/// <summary>
		/// 取得全服最高勇男
		/// </summary>
		/// <returns></returns>
		public List<WorldUnitBase> GetMaleGrade5To6Units()
		{
			if (maleGrade5To6.Count == 0)
			{
				RefreshMaleRankings();
			}
			return maleGrade5To6;
		}
		/// <summary>
		/// 取得全服最高時男
		/// </summary>
		/// <returns></returns>
		public List<WorldUnitBase> GetMaleGrade7To8Units()
		{
			if (maleGrade7To8.Count == 0)
			{
				RefreshMaleRankings();
			}
			return maleGrade7To8;
		}
		/// <summary>
		/// 取得全服最高拳男
		/// </summary>
		/// <returns></returns>
		public List<WorldUnitBase> GetMaleGrade9To10Units()
		{
			if (maleGrade9To10.Count == 0)
			{
				RefreshMaleRankings();
			}
			return maleGrade9To10;
		}
		/// <summary>
		/// 全服最美男
		/// </summary>
		public void RefreshMaleRankings()
		{
			// Rebuilds the male lists with the same steps, caps (15 per band, 30 overall) and
			// thresholds as RefreshFemaleRankings, but selects UnitSexType.Man.
			maleRanked.Clear();
			maleGrade1To2.Clear();
			maleGrade3To4.Clear();
			maleGrade5To6.Clear();
			maleGrade7To8.Clear();
			maleGrade9To10.Clear();
			Logger.LogInfo(StringTable.GetString240());
			// 全服最高顏男
			foreach (WorldUnitBase p in g.world.unit.GetUnits(false).FindAll(new Func<WorldUnitBase, bool>(IsMaleGrade1To2)))
			{
				maleGrade1To2.Add(p);
			}
			maleGrade1To2.Sort((p, q) => ComputeRankScore(q).CompareTo(ComputeRankScore(p)));
			Logger.LogInfo(StringTable.GetString241() + maleGrade1To2.Count);
			if (maleGrade1To2.Count > 15)
			{
				maleGrade1To2.RemoveRange(15, maleGrade1To2.Count - 15);
			}
			// 全服最高容男
			foreach (WorldUnitBase p in g.world.unit.GetUnits(false).FindAll(new Func<WorldUnitBase, bool>(IsMaleGrade3To4)))
			{
				maleGrade3To4.Add(p);
			}
			maleGrade3To4.Sort((p, q) => ComputeRankScore(q).CompareTo(ComputeRankScore(p)));
			Logger.LogInfo(StringTable.GetString242() + maleGrade3To4.Count);
			if (maleGrade3To4.Count > 15)
			{
				maleGrade3To4.RemoveRange(15, maleGrade3To4.Count - 15);
			}
			// 全服最高勇男
			foreach (WorldUnitBase p in g.world.unit.GetUnits(false).FindAll(new Func<WorldUnitBase, bool>(IsMaleGrade5To6)))
			{
				maleGrade5To6.Add(p);
			}
			maleGrade5To6.Sort((p, q) => ComputeRankScore(q).CompareTo(ComputeRankScore(p)));
			Logger.LogInfo(StringTable.GetString243() + maleGrade5To6.Count);
			if (maleGrade5To6.Count > 15)
			{
				maleGrade5To6.RemoveRange(15, maleGrade5To6.Count - 15);
			}
			// 全服最高時男
			foreach (WorldUnitBase p in g.world.unit.GetUnits(false).FindAll(new Func<WorldUnitBase, bool>(IsMaleGrade7To8)))
			{
				maleGrade7To8.Add(p);
			}
			maleGrade7To8.Sort((p, q) => ComputeRankScore(q).CompareTo(ComputeRankScore(p)));
			Logger.LogInfo(StringTable.GetString244() + maleGrade7To8.Count);
			if (maleGrade7To8.Count > 15)
			{
				maleGrade7To8.RemoveRange(15, maleGrade7To8.Count - 15);
			}
			// 全服最高拳男
			foreach (WorldUnitBase p in g.world.unit.GetUnits(false).FindAll(new Func<WorldUnitBase, bool>(IsMaleGrade9To10)))
			{
				maleGrade9To10.Add(p);
			}
			maleGrade9To10.Sort((p, q) => ComputeRankScore(q).CompareTo(ComputeRankScore(p)));
			Logger.LogInfo(StringTable.GetString245() + maleGrade9To10.Count);
			if (maleGrade9To10.Count > 15)
			{
				maleGrade9To10.RemoveRange(15, maleGrade9To10.Count - 15);
			}
			// 全服最美男
			foreach (WorldUnitBase p in g.world.unit.GetUnits(false).FindAll(new Func<WorldUnitBase, bool>(IsMaleRanked)))
			{
				maleRanked.Add(p);
			}
			// Index 0 after this sort is what IsPlayerTopMaleRank and band 100 of
			// IsTargetTopInMaleGroup compare with.
			maleRanked.Sort((p, q) => ComputeRankScore(q).CompareTo(ComputeRankScore(p)));
			Logger.LogInfo(StringTable.GetString246() + maleRanked.Count);
			if (maleRanked.Count > 30)
			{
				maleRanked.RemoveRange(30, maleRanked.Count - 30);
			}
			Logger.LogInfo(StringTable.GetString247());
			Logger.LogHighlight(StringTable.GetString248());
		}
		/// <summary>
		/// 全服最美男
		/// </summary>
		private static bool IsMaleRanked(WorldUnitBase p)
		{
			// Same rule as IsFemaleRanked, applied to men: a sum of at least 440 and a grade above
			// 1.
			return p.data.unitData.propertyData.sex == UnitSexType.Man
				&& p.data.unitData.propertyData.beauty + WorldUnitExtensions.GetUnitValue(p) >= 440
				&& p.data.dynUnitData.curGrade > 1;
		}
		/// <summary>
		/// 顏男
		/// </summary>
		private static bool IsMaleGrade1To2(WorldUnitBase p)
		{
			return p.data.unitData.propertyData.sex == UnitSexType.Man
				&& p.data.unitData.propertyData.beauty + WorldUnitExtensions.GetUnitValue(p) >= 440
				&& (p.data.dynUnitData.curGrade == 1 || p.data.dynUnitData.curGrade == 2);
		}
		/// <summary>
		/// 容男
		/// </summary>
		private static bool IsMaleGrade3To4(WorldUnitBase p)
		{
			return p.data.unitData.propertyData.sex == UnitSexType.Man
				&& p.data.unitData.propertyData.beauty + WorldUnitExtensions.GetUnitValue(p) >= 440
				&& (p.data.dynUnitData.curGrade == 3 || p.data.dynUnitData.curGrade == 4);
		}
		/// <summary>
		/// 勇男
		/// </summary>
		private static bool IsMaleGrade5To6(WorldUnitBase p)
		{
			return p.data.unitData.propertyData.sex == UnitSexType.Man
				&& p.data.unitData.propertyData.beauty + WorldUnitExtensions.GetUnitValue(p) >= 440
				&& (p.data.dynUnitData.curGrade == 5 || p.data.dynUnitData.curGrade == 6);
		}
		/// <summary>
		/// 時男
		/// </summary>
		private static bool IsMaleGrade7To8(WorldUnitBase p)
		{
			return p.data.unitData.propertyData.sex == UnitSexType.Man
				&& p.data.unitData.propertyData.beauty + WorldUnitExtensions.GetUnitValue(p) >= 440
				&& (p.data.dynUnitData.curGrade == 7 || p.data.dynUnitData.curGrade == 8);
		}
		/// <summary>
		/// 拳男
		/// </summary>
		private static bool IsMaleGrade9To10(WorldUnitBase p)
		{
			// As with women, the grade 9–10 band uses 340 instead of 440.
			return p.data.unitData.propertyData.sex == UnitSexType.Man
				&& p.data.unitData.propertyData.beauty + WorldUnitExtensions.GetUnitValue(p) >= 340
				&& (p.data.dynUnitData.curGrade == 9 || p.data.dynUnitData.curGrade == 10);
		}
		/// <summary>
		/// 三型鼻
		/// </summary>
		private static bool HasMaleNoseShape(WorldUnitBase p)
		{
			return p.data.unitData.propertyData.modelData.nose == 10007 || p.data.unitData.propertyData.modelData.nose == 10008 || p.data.unitData.propertyData.modelData.nose == 10009;
		}

		/// <summary>
		/// 取得推薦男,優先未婚者,排除玩家
		/// </summary>
		/// <param name="band">4,6,8,10</param>
		/// <returns></returns>
		public WorldUnitBase GetMaleFeaturedUnit(int band)
		{
			WorldUnitBase worldUnitBase;
			List<WorldUnitBase> selected;

			switch (band)
			{
				case 4://容
					selected = GetMaleGrade3To4Units();
					break;

				case 6://勇
					selected = GetMaleGrade5To6Units();
					break;

				case 8://時
					selected = GetMaleGrade7To8Units();
					break;

				case 10://拳
					selected = GetMaleGrade9To10Units();
					break;

				default:
					// Unlike the female version, an unlisted band, including 2, falls to the grade
					// 7–8 list, not the grade 9–10 list.
					selected = GetMaleGrade7To8Units();
					break;
			}
			// Same filtering as the female version: copies are made first, the player is removed
			// from each copy, and the order of the score sort is kept.
			List<WorldUnitBase> unmarried = selected.FindAll(IsUnmarried);
			List<WorldUnitBase> unattached = unmarried.FindAll(HasNoLovers);
			unmarried.RemoveAll(IsPlayer);
			unattached.RemoveAll(IsPlayer);
			if (unattached.Count > 0)
			{
				worldUnitBase = unattached[0];
			}
			else if (unmarried.Count > 0)
			{
				worldUnitBase = unmarried[0];
			}
			else
			{
				// Fallback into the full band list, as in the female version.
				worldUnitBase = selected.Count > 2 && !IsPlayer(selected[2]) ? selected[2] : null;
			}
			return worldUnitBase;
		}
		/// <summary>
		/// 取得第二推薦男,優先未婚者,排除玩家
		/// </summary>
		/// <param name="band">4,6,8,10</param>
		/// <returns></returns>
		public WorldUnitBase GetMaleSecondFeaturedUnit(int band)
		{
			WorldUnitBase worldUnitBase;
			List<WorldUnitBase> selected;

			switch (band)
			{
				case 4://容
					selected = GetMaleGrade3To4Units();
					break;

				case 6://勇
					selected = GetMaleGrade5To6Units();
					break;

				case 8://時
					selected = GetMaleGrade7To8Units();
					break;

				case 10://拳
					selected = GetMaleGrade9To10Units();
					break;

				default:
					// The default is again the grade 7–8 list, matching GetMaleFeaturedUnit.
					selected = GetMaleGrade7To8Units();
					break;
			}
			List<WorldUnitBase> unmarried = selected.FindAll(IsUnmarried);
			List<WorldUnitBase> unattached = unmarried.FindAll(HasNoLovers);
			unmarried.RemoveAll(IsPlayer);
			unattached.RemoveAll(IsPlayer);
			// Index 1 is the second candidate in each filtered list; a list with one entry passes
			// to the next test.
			if (unattached.Count > 1)
			{
				worldUnitBase = unattached[1];
			}
			else if (unmarried.Count > 1)
			{
				worldUnitBase = unmarried[1];
			}
			else
			{
				// Fallback into the full band list, as in the female version.
				worldUnitBase = selected.Count > 3 && !IsPlayer(selected[3]) ? selected[3] : null;
			}
			return worldUnitBase;
		}
		/// <summary>
		/// 取得魅力分數
		/// </summary>
		public static int ComputeRankScore(WorldUnitBase p)
		{
			// Adds beauty, ten per grade, fifty per equipped appellation and GetUnitValue. Beauty
			// 400 at grade 3 with 2 equipped titles and a unit value of 20 scores 400 + 30 + 100 +
			// 20 = 550, or 650 if IsHeroes is true. The sort calls this during a refresh, so the
			// order reflects the data at that moment until the next rebuild.
			int result = p.data.unitData.propertyData.beauty + p.data.dynUnitData.curGrade * 10 + p.data.unitData.appellationTitle.equipAppellationID.Count * 50 + WorldUnitExtensions.GetUnitValue(p);
			// 英雄之心者加100分
			if (p.data.unitData.heart.IsHeroes())
			{
				result += 100;
			}
			return result;
		}
		/// <summary>
		/// 取得魅力分數,不含額外值
		/// </summary>
		public static int ComputeBaseRankScore(WorldUnitBase p)
		{
			// Same sum as ComputeRankScore but without GetUnitValue. The example there gives 530
			// here without the hero bonus and 630 with it.
			int result = p.data.unitData.propertyData.beauty + p.data.dynUnitData.curGrade * 10 + p.data.unitData.appellationTitle.equipAppellationID.Count * 50;
			// 英雄之心者加100分
			if (p.data.unitData.heart.IsHeroes())
			{
				result += 100;
			}
			return result;
		}
		/// <summary>
		/// 目標未婚或配偶為預設值
		/// </summary>
		private static bool IsUnmarried(WorldUnitBase p)
		{
			// A null spouse field or one equal to the table string counts as no spouse; any other
			// value counts as married.
			return p.data.unitData.relationData.married == null || p.data.unitData.relationData.married == StringTable.GetString6();
		}
		/// <summary>
		/// 目標的戀人名單總數為0
		/// </summary>
		private static bool HasNoLovers(WorldUnitBase p)
		{
			// Applied only to the output of IsUnmarried, so a unit that passes both filters has
			// neither a spouse nor lovers.
			return p.data.unitData.relationData.lover.Count == 0;
		}
		/// <summary>
		/// 資料是否目標是玩家自已?
		/// </summary>
		private static bool IsPlayer(WorldUnitBase p)
		{
			// Compares IDs, not object references, so a different WorldUnitBase object that
			// carries the player's ID still matches.
			return p.data.unitData.unitID == g.world.playerUnit.data.unitData.unitID;
		}
		/// <summary>
		/// 玩家是否排名第一名的美男?
		/// </summary>
		public bool IsPlayerTopMaleRank()
		{
			// False when no male unit qualifies and the list stays empty after the rebuild.
			return GetMaleRankedUnits().Count > 0 && GetMaleRankedUnits()[0].data.unitData.unitID == g.world.playerUnit.data.unitData.unitID;
		}
		/// <summary>
		/// 是否排名美男?
		/// </summary>
		public bool ContainsPlayerMaleRanked()
		{
			// Checks every place in the overall male list, up to 30, not only the top.
			return GetMaleRankedUnits().Exists(IsPlayer);
		}
		/// <summary>
		/// 是否在男各階排名中?
		/// </summary>
		public bool IsPlayerInMaleGroups()
		{
			// Searches only the five band lists, not the overall list. The || stops at the first
			// list that holds the player.
			return GetMaleGrade1To2Units().Exists(IsPlayer) || GetMaleGrade3To4Units().Exists(IsPlayer) || GetMaleGrade5To6Units().Exists(IsPlayer) || GetMaleGrade7To8Units().Exists(IsPlayer) || GetMaleGrade9To10Units().Exists(IsPlayer);
		}
		/// <summary>
		/// 是否在顏男排名中?
		/// </summary>
		public bool ContainsPlayerMaleGrade1To2()
		{
			return GetMaleGrade1To2Units().Exists(IsPlayer);
		}
		/// <summary>
		/// 是否在容男排名中?
		/// </summary>
		public bool ContainsPlayerMaleGrade3To4()
		{
			return GetMaleGrade3To4Units().Exists(IsPlayer);
		}
		/// <summary>
		/// 是否在勇男排名中?
		/// </summary>
		public bool ContainsPlayerMaleGrade5To6()
		{
			return GetMaleGrade5To6Units().Exists(IsPlayer);
		}
		/// <summary>
		/// 是否在時男排名中?
		/// </summary>
		public bool ContainsPlayerMaleGrade7To8()
		{
			return GetMaleGrade7To8Units().Exists(IsPlayer);
		}
		/// <summary>
		/// 是否在拳男排名中?
		/// </summary>
		public bool ContainsPlayerMaleGrade9To10()
		{
			return GetMaleGrade9To10Units().Exists(IsPlayer);
		}
		/// <summary>
		/// 看看第一名的美女是不是玩家自已?
		/// </summary>
		public bool IsPlayerTopFemale()
		{
			// False when the overall female list is empty.
			return GetFemaleRankedUnits().Count > 0 && GetFemaleRankedUnits()[0].data.unitData.unitID == g.world.playerUnit.data.unitData.unitID;
		}
		/// <summary>
		/// 是否排名美女?
		/// </summary>
		public bool ContainsPlayerFemaleRanked()
		{
			// Searches the whole overall female list, at most 30 entries.
			return GetFemaleRankedUnits().Exists(IsPlayer);
		}
		/// <summary>
		/// 是否在女各階排名中?
		/// </summary>
		public bool IsPlayerInFemaleGroups()
		{
			// Like the male version, this covers the five bands but not the overall list.
			return GetFemaleGrade1To2Units().Exists(IsPlayer) || GetFemaleGrade3To4Units().Exists(IsPlayer) || GetFemaleGrade5To6Units().Exists(IsPlayer) || GetFemaleGrade7To8Units().Exists(IsPlayer) || GetFemaleGrade9To10Units().Exists(IsPlayer);
		}
		/// <summary>
		/// 是否在顏女排名中?
		/// </summary>
		public bool ContainsPlayerFemaleGrade1To2()
		{
			return GetFemaleGrade1To2Units().Exists(IsPlayer);
		}
		/// <summary>
		/// 是否在容女排名中?
		/// </summary>
		public bool ContainsPlayerFemaleGrade3To4()
		{
			return GetFemaleGrade3To4Units().Exists(IsPlayer);
		}
		/// <summary>
		/// 是否在勇女排名中?
		/// </summary>
		public bool ContainsPlayerFemaleGrade5To6()
		{
			return GetFemaleGrade5To6Units().Exists(IsPlayer);
		}
		/// <summary>
		/// 是否在時女排名中?
		/// </summary>
		public bool ContainsPlayerFemaleGrade7To8()
		{
			return GetFemaleGrade7To8Units().Exists(IsPlayer);
		}
		/// <summary>
		/// 是否在拳女排名中?
		/// </summary>
		public bool ContainsPlayerFemaleGrade9To10()
		{
			return GetFemaleGrade9To10Units().Exists(IsPlayer);
		}
		/// <summary>
		/// 目標是否在女任一排名中
		/// </summary>
		internal bool ContainsTargetInFemaleGroups(WorldUnitBase p)
		{
			// The ID must be stored before the searches because IsTargetUnit reads it. Unlike
			// IsPlayerInFemaleGroups, this also searches the overall list.
			targetUnitId = p.data.unitData.unitID;
			return GetFemaleGrade1To2Units().Exists(IsTargetUnit) || GetFemaleGrade3To4Units().Exists(IsTargetUnit) || GetFemaleGrade5To6Units().Exists(IsTargetUnit) || GetFemaleGrade7To8Units().Exists(IsTargetUnit) || GetFemaleGrade9To10Units().Exists(IsTargetUnit) || GetFemaleRankedUnits().Exists(IsTargetUnit);
		}
		/// <summary>
		/// 目標是否在女指定排名中
		/// </summary>
		internal bool ContainsTargetInFemaleGroup(WorldUnitBase unit, int band)
		{
			targetUnitId = unit.data.unitData.unitID;
			bool result = false;

			// band picks the list by the upper grade of a band (2, 4, 6, 8, 10) or 100 for the
			// overall list. Odd values 3, 5, 7 and 9, and any unlisted value, leave the result
			// false.
			switch (band)
			{
				case 2:
					result = GetFemaleGrade1To2Units().Exists(IsTargetUnit);
					break;

				case 4:
					result = GetFemaleGrade3To4Units().Exists(IsTargetUnit);
					break;

				case 6:
					result = GetFemaleGrade5To6Units().Exists(IsTargetUnit);
					break;

				case 8:
					result = GetFemaleGrade7To8Units().Exists(IsTargetUnit);
					break;

				case 10:
					result = GetFemaleGrade9To10Units().Exists(IsTargetUnit);
					break;

				case 100:
					result = GetFemaleRankedUnits().Exists(IsTargetUnit);
					break;

				case 3:
					break;

				case 5:
					break;

				case 7:
					break;

				case 9:
					break;
			}
			return result;
		}
		/// <summary>
		/// 目標是否為女指定排名的第一名
		/// </summary>
		internal bool IsTargetTopInFemaleGroup(WorldUnitBase unit, int band)
		{
			// The comparisons below read targetUnitId directly, so this write must come first;
			// bands are numbered as in ContainsTargetInFemaleGroup.
			targetUnitId = unit.data.unitData.unitID;
			bool result = false;

			switch (band)
			{
				case 2:
					// An empty band gives false.
					result = GetFemaleGrade1To2Units().Count > 0 && GetFemaleGrade1To2Units()[0].data.unitData.unitID == targetUnitId;
					break;

				case 4:
					result = GetFemaleGrade3To4Units().Count > 0 && GetFemaleGrade3To4Units()[0].data.unitData.unitID == targetUnitId;
					break;

				case 6:
					result = GetFemaleGrade5To6Units().Count > 0 && GetFemaleGrade5To6Units()[0].data.unitData.unitID == targetUnitId;
					break;

				case 8:
					result = GetFemaleGrade7To8Units().Count > 0 && GetFemaleGrade7To8Units()[0].data.unitData.unitID == targetUnitId;
					break;

				case 10:
					result = GetFemaleGrade9To10Units().Count > 0 && GetFemaleGrade9To10Units()[0].data.unitData.unitID == targetUnitId;
					break;

				case 100:
					result = GetFemaleRankedUnits().Count > 0 && GetFemaleRankedUnits()[0].data.unitData.unitID == targetUnitId;
					break;

				case 3:
					break;

				case 5:
					break;

				case 7:
					break;

				case 9:
					break;
			}
			// Odd and unlisted bands reach here with result still false, and no list is fetched
			// for them.
			return result;
		}
		/// <summary>
		/// 目標是否在女指定排名的指定名次
		/// </summary>
		internal bool IsTargetAtRankInFemaleGroup(WorldUnitBase unit, int band, int place)
		{
			targetUnitId = unit.data.unitData.unitID;
			bool result = false;

			switch (band)
			{
				case 2:
					// place is 1-based: place 1 reads index 0. A place larger than the list gives
					// false, but a place of 0 or below passes this check and the indexer throws.
					if (GetFemaleGrade1To2Units().Count < place)
					{
						return false;
					}

					// Example: place 3 reads index 2. With 15 entries, place 15 reads index 14 and
					// place 16 returns false at the check above.
					result = GetFemaleGrade1To2Units()[place - 1].data.unitData.unitID == targetUnitId;
					break;

				case 4:
					if (GetFemaleGrade3To4Units().Count < place)
					{
						return false;
					}

					result = GetFemaleGrade3To4Units()[place - 1].data.unitData.unitID == targetUnitId;
					break;

				case 6:
					if (GetFemaleGrade5To6Units().Count < place)
					{
						return false;
					}

					result = GetFemaleGrade5To6Units()[place - 1].data.unitData.unitID == targetUnitId;
					break;

				case 8:
					if (GetFemaleGrade7To8Units().Count < place)
					{
						return false;
					}

					result = GetFemaleGrade7To8Units()[place - 1].data.unitData.unitID == targetUnitId;
					break;

				case 10:
					if (GetFemaleGrade9To10Units().Count < place)
					{
						return false;
					}

					result = GetFemaleGrade9To10Units()[place - 1].data.unitData.unitID == targetUnitId;
					break;

				case 100:
					if (GetFemaleRankedUnits().Count < place)
					{
						return false;
					}

					result = GetFemaleRankedUnits()[place - 1].data.unitData.unitID == targetUnitId;
					break;

				case 3:
					break;

				case 5:
					break;

				case 7:
					break;

				case 9:
					break;
			}
			// False as well for odd and unlisted bands, whose cases leave result unchanged.
			return result;
		}
		/// <summary>
		/// 目標的ID是否與指定ID相同
		/// </summary>
		private static bool IsTargetUnit(WorldUnitBase p)
		{
			// Reads the static ID written by the calling method. If no method has written it yet,
			// the comparison is against the initial table string.
			return p.data.unitData.unitID == targetUnitId;
		}
		/// <summary>
		/// 目標是否在男任一排名中
		/// </summary>
		internal bool ContainsTargetInMaleGroups(WorldUnitBase p)
		{
			// As in ContainsTargetInFemaleGroups, the ID is written first and the overall list is
			// searched last.
			targetUnitId = p.data.unitData.unitID;
			return GetMaleGrade1To2Units().Exists(IsTargetUnit) || GetMaleGrade3To4Units().Exists(IsTargetUnit) || GetMaleGrade5To6Units().Exists(IsTargetUnit) || GetMaleGrade7To8Units().Exists(IsTargetUnit) || GetMaleGrade9To10Units().Exists(IsTargetUnit) || GetMaleRankedUnits().Exists(IsTargetUnit);
		}
		/// <summary>
		/// 目標是否在男指定排名中
		/// </summary>
		internal bool ContainsTargetInMaleGroup(WorldUnitBase unit, int band)
		{
			// Uses the same band numbers as ContainsTargetInFemaleGroup: 2 to 10 select the band
			// that ends at that grade, 100 selects the overall list, and anything else gives
			// false.
			targetUnitId = unit.data.unitData.unitID;
			bool result = false;

			switch (band)
			{
				case 2:
					result = GetMaleGrade1To2Units().Exists(IsTargetUnit);
					break;

				case 4:
					result = GetMaleGrade3To4Units().Exists(IsTargetUnit);
					break;

				case 6:
					result = GetMaleGrade5To6Units().Exists(IsTargetUnit);
					break;

				case 8:
					result = GetMaleGrade7To8Units().Exists(IsTargetUnit);
					break;

				case 10:
					result = GetMaleGrade9To10Units().Exists(IsTargetUnit);
					break;

				case 100:
					result = GetMaleRankedUnits().Exists(IsTargetUnit);
					break;

				case 3:
					break;

				case 5:
					break;

				case 7:
					break;

				case 9:
					break;
			}
			return result;
		}
		/// <summary>
		/// 目標是否為男指定排名的第一名
		/// </summary>
		internal bool IsTargetTopInMaleGroup(WorldUnitBase unit, int band)
		{
			// Compares the first entry of the chosen male list with the stored ID; an empty list
			// gives false.
			targetUnitId = unit.data.unitData.unitID;
			bool result = false;

			switch (band)
			{
				case 2:
					result = GetMaleGrade1To2Units().Count > 0 && GetMaleGrade1To2Units()[0].data.unitData.unitID == targetUnitId;
					break;

				case 4:
					result = GetMaleGrade3To4Units().Count > 0 && GetMaleGrade3To4Units()[0].data.unitData.unitID == targetUnitId;
					break;

				case 6:
					result = GetMaleGrade5To6Units().Count > 0 && GetMaleGrade5To6Units()[0].data.unitData.unitID == targetUnitId;
					break;

				case 8:
					result = GetMaleGrade7To8Units().Count > 0 && GetMaleGrade7To8Units()[0].data.unitData.unitID == targetUnitId;
					break;

				case 10:
					result = GetMaleGrade9To10Units().Count > 0 && GetMaleGrade9To10Units()[0].data.unitData.unitID == targetUnitId;
					break;

				case 100:
					result = GetMaleRankedUnits().Count > 0 && GetMaleRankedUnits()[0].data.unitData.unitID == targetUnitId;
					break;

				case 3:
					break;

				case 5:
					break;

				case 7:
					break;

				case 9:
					break;
			}
			return result;
		}
		/// <summary>
		/// 目標是否在男指定排名的指定名次
		/// </summary>
		internal bool IsTargetAtRankInMaleGroup(WorldUnitBase unit, int band, int place)
		{
			// Uses a 1-based place as in IsTargetAtRankInFemaleGroup: place 1 reads index 0, and a
			// place past the end gives false.
			targetUnitId = unit.data.unitData.unitID;
			bool result = false;

			switch (band)
			{
				case 2:
					if (GetMaleGrade1To2Units().Count < place)
					{
						return false;
					}

					result = GetMaleGrade1To2Units()[place - 1].data.unitData.unitID == targetUnitId;
					break;

				case 4:
					if (GetMaleGrade3To4Units().Count < place)
					{
						return false;
					}

					result = GetMaleGrade3To4Units()[place - 1].data.unitData.unitID == targetUnitId;
					break;

				case 6:
					if (GetMaleGrade5To6Units().Count < place)
					{
						return false;
					}

					result = GetMaleGrade5To6Units()[place - 1].data.unitData.unitID == targetUnitId;
					break;

				case 8:
					if (GetMaleGrade7To8Units().Count < place)
					{
						return false;
					}

					result = GetMaleGrade7To8Units()[place - 1].data.unitData.unitID == targetUnitId;
					break;

				case 10:
					if (GetMaleGrade9To10Units().Count < place)
					{
						return false;
					}

					result = GetMaleGrade9To10Units()[place - 1].data.unitData.unitID == targetUnitId;
					break;

				case 100:
					if (GetMaleRankedUnits().Count < place)
					{
						return false;
					}

					result = GetMaleRankedUnits()[place - 1].data.unitData.unitID == targetUnitId;
					break;

				case 3:
					break;

				case 5:
					break;

				case 7:
					break;

				case 9:
					break;
			}
			// Odd and unlisted bands return false without fetching any list.
			return result;
		}

		/// <summary>
		/// 取得排名結果
		/// </summary>
		/// <param name="sex">類型:1男/0女</param>
		/// <param name="band">屬性編號</param>
		/// <param name="place">排名</param>
		/// <returns></returns>
		internal WorldUnitBase GetUnitAtRank(int sex, int band, int place)
		{
			// sex is 0 for female and 1 for male; any other value returns null.
			WorldUnitBase result = null;

			if (sex == 0)
			{
				// Band and place follow the rules of GetFemaleUnitAtRank.
				result = GetFemaleUnitAtRank(band, place);
			}
			else if (sex == 1)
			{
				result = GetMaleUnitAtRank(band, place);
			}
			return result;
		}
		/// <summary>
		/// 取得指定排名的女
		/// </summary>
		/// <param name="band">屬性編號</param>
		/// <param name="place">排名</param>
		internal WorldUnitBase GetFemaleUnitAtRank(int band, int place)
		{
			// Starts as null, so odd and unlisted bands return null without fetching a list, and
			// so without any rebuild.
			WorldUnitBase result = null;

			switch (band)
			{
				case 2:
					// place is 1-based, as in the place checks; past the end of the list this returns
					// null, and for odd or unlisted band numbers the result stays null as well.
					if (GetFemaleGrade1To2Units().Count < place)
					{
						return null;
					}

					// Example: with 12 entries, place 12 returns index 11 and place 13 returns
					// null at the check above.
					result = GetFemaleGrade1To2Units()[place - 1];
					break;

				case 4:
					if (GetFemaleGrade3To4Units().Count < place)
					{
						return null;
					}

					result = GetFemaleGrade3To4Units()[place - 1];
					break;

				case 6:
					if (GetFemaleGrade5To6Units().Count < place)
					{
						return null;
					}

					result = GetFemaleGrade5To6Units()[place - 1];
					break;

				case 8:
					if (GetFemaleGrade7To8Units().Count < place)
					{
						return null;
					}

					result = GetFemaleGrade7To8Units()[place - 1];
					break;

				case 10:
					if (GetFemaleGrade9To10Units().Count < place)
					{
						return null;
					}

					result = GetFemaleGrade9To10Units()[place - 1];
					break;

				case 100:
					if (GetFemaleRankedUnits().Count < place)
					{
						return null;
					}

					result = GetFemaleRankedUnits()[place - 1];
					break;

				case 3:
					break;

				case 5:
					break;

				case 7:
					break;

				case 9:
					break;
			}
			return result;
		}
		/// <summary>
		/// 取得指定排名的男
		/// </summary>
		/// <param name="band">屬性編號</param>
		/// <param name="place">排名</param>
		internal WorldUnitBase GetMaleUnitAtRank(int band, int place)
		{
			// Same band and place rules as GetFemaleUnitAtRank, applied to the male lists.
			WorldUnitBase result = null;

			switch (band)
			{
				case 2:
					if (GetMaleGrade1To2Units().Count < place)
					{
						return null;
					}

					result = GetMaleGrade1To2Units()[place - 1];
					break;

				case 4:
					if (GetMaleGrade3To4Units().Count < place)
					{
						return null;
					}

					result = GetMaleGrade3To4Units()[place - 1];
					break;

				case 6:
					if (GetMaleGrade5To6Units().Count < place)
					{
						return null;
					}

					result = GetMaleGrade5To6Units()[place - 1];
					break;

				case 8:
					if (GetMaleGrade7To8Units().Count < place)
					{
						return null;
					}

					result = GetMaleGrade7To8Units()[place - 1];
					break;

				case 10:
					if (GetMaleGrade9To10Units().Count < place)
					{
						return null;
					}

					result = GetMaleGrade9To10Units()[place - 1];
					break;

				case 100:
					if (GetMaleRankedUnits().Count < place)
					{
						return null;
					}

					result = GetMaleRankedUnits()[place - 1];
					break;

				case 3:
					break;

				case 5:
					break;

				case 7:
					break;

				case 9:
					break;
			}
			// Also null for the odd bands 3, 5, 7 and 9, whose cases do nothing.
			return result;
		}
	}
}
