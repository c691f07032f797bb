// Stand-in for the game's HTTP server: brain records and the statistics, leaderboard and rankings
// computed from the stored records and saves (rules in GameServer.cs's header).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

public partial class GameServer
{
	class Record
	{
		public int Uid;
		public DateTime Time;
		public string App;
		public double[] V;
	}

	static readonly string[] abilities = { "strength", "consistency", "focus", "calmness", "control", "handling", "meditation" };
	const double FullScale = 98200;
	readonly List<Record> records = new List<Record>();

	void AddStatRoutes()
	{
		routes["/api/v1/addnlgp"] = Signed(AddRecord);
		routes["/api/v1/getnlgp"] = Signed(BrainShow);
		routes["/api/v1/getnlgpcomplex"] = Signed(Total);
		routes["/api/v1/getnlgpyearstatistic"] = Signed((r, u) => Year(u));
		routes["/api/v1/getnlgpmonthstatistic"] = Signed((r, u) => Month(u));
		routes["/api/v1/getnlgpweekstatistic"] = Signed((r, u) => Week(u));
		routes["/api/v1/getnlgpdaystatistic"] = Signed((r, u) => Period(u, DateTime.Today, DateTime.Today.AddDays(1), null, null, "day"));
		routes["/api/v1/getnlgpuserleaderboard"] = Signed(Leaderboard);
		routes["/api/v1/getzengardenplantinfo"] = Signed(PlantRanking);
		routes["/api/v1/getzengardenrelax"] = Signed(RelaxRanking);
	}

	object AddRecord(Req r, User u)
	{
		double[] v = new double[7];
		for (int i = 0; i < 7; i++)
		{
			string s = r[abilities[i]];
			if (!string.IsNullOrEmpty(s) && !double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out v[i])) return J(BadField, abilities[i] + " is not a number");
		}
		records.Add(new Record { Uid = u.Id, Time = DateTime.Now, App = r["app"] ?? "", V = v });
		return Ok("saved");
	}

	static double[] Sum(IEnumerable<Record> rs)
	{
		double[] s = new double[7];
		foreach (Record x in rs) for (int i = 0; i < 7; i++) s[i] += x.V[i];
		return s;
	}

	static double R(double v)
	{
		return Math.Round(v, 2);
	}

	double[] UserSum(User u, DateTime from, DateTime to)
	{
		return Sum(records.Where(x => x.Uid == u.Id && x.Time >= from && x.Time < to));
	}

	List<int> Recorders()
	{
		return records.Select(x => x.Uid).Distinct().ToList();
	}

	object BrainShow(Req r, User u)
	{
		double[] s = UserSum(u, DateTime.MinValue, DateTime.MaxValue);
		Dictionary<string, object> d = Ok("ok");
		for (int i = 0; i < 7; i++) d[abilities[i]] = R(Math.Min(100, s[i] * 100 / FullScale));
		return d;
	}

	object Total(Req r, User u)
	{
		List<double[]> sums = Recorders().Select(id => Sum(records.Where(x => x.Uid == id))).ToList();
		double[] mine = UserSum(u, DateTime.MinValue, DateTime.MaxValue);
		Dictionary<string, object> d = Ok("ok");
		for (int i = 0; i < 7; i++)
		{
			d["avg_" + abilities[i]] = sums.Count == 0 ? 0 : R(sums.Average(s => s[i]));
			d["max_" + abilities[i]] = sums.Count == 0 ? 0 : R(sums.Max(s => s[i]));
			d["user_sum_" + abilities[i]] = R(mine[i]);
		}
		return d;
	}

	object Year(User u)
	{
		DateTime from = new DateTime(DateTime.Today.Year, 1, 1);
		List<(DateTime, DateTime)> months = Enumerable.Range(0, 12).Select(m => (from.AddMonths(m), from.AddMonths(m + 1))).ToList();
		return Period(u, from, from.AddYears(1), months, "month", "year");
	}

	object Month(User u)
	{
		DateTime from = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), to = from.AddMonths(1);
		List<(DateTime, DateTime)> weeks = new List<(DateTime, DateTime)>();
		for (DateTime d = from; d < to; d = d.AddDays(7)) weeks.Add((d, d.AddDays(7) < to ? d.AddDays(7) : to));
		return Period(u, from, to, weeks, "week", "month");
	}

	object Week(User u)
	{
		DateTime from = DateTime.Today.AddDays(-(((int)DateTime.Today.DayOfWeek + 6) % 7));
		List<(DateTime, DateTime)> days = Enumerable.Range(0, 7).Select(k => (from.AddDays(k), from.AddDays(k + 1))).ToList();
		return Period(u, from, from.AddDays(7), days, "day", "week");
	}

	/// <summary>Answer of the year/month/week/day statistics for the user over [from,to).</summary>
	Dictionary<string, object> Period(User u, DateTime from, DateTime to, List<(DateTime a, DateTime b)> buckets, string bucketKey, string period)
	{
		Dictionary<string, object> d = Ok("ok");
		if (buckets != null)
		{
			int people = Recorders().Count;
			List<object> avg = new List<object>(), sum = new List<object>();
			for (int k = 0; k < buckets.Count; k++)
			{
				double[] all = Sum(records.Where(x => x.Time >= buckets[k].a && x.Time < buckets[k].b));
				double[] mine = UserSum(u, buckets[k].a, buckets[k].b);
				Dictionary<string, object> ea = new Dictionary<string, object>(), es = new Dictionary<string, object>();
				for (int i = 0; i < 7; i++)
				{
					ea["avg_" + abilities[i]] = people == 0 ? 0 : R(all[i] / people);
					es["sum_" + abilities[i]] = R(mine[i]);
				}
				ea[bucketKey] = k + 1;
				es[bucketKey] = k + 1;
				avg.Add(ea);
				sum.Add(es);
			}
			d["avg_data"] = avg;
			d["sum_data"] = sum;
		}
		var apps = records.Where(x => x.Uid == u.Id && x.Time >= from && x.Time < to).GroupBy(x => x.App)
			.Select(g => (app: g.Key, s: Sum(g))).OrderByDescending(t => t.s.Sum()).ToList();
		List<object> appData = new List<object>();
		foreach (var a in apps.Take(2))
		{
			Dictionary<string, object> e = new Dictionary<string, object>();
			for (int i = 0; i < 7; i++)
			{
				e[abilities[i] + "_app"] = a.app;
				e["app_" + abilities[i]] = R(a.s[i]);
			}
			appData.Add(e);
		}
		d["app_data"] = appData;
		double[] before = UserSum(u, DateTime.MinValue, from), gain = UserSum(u, from, to);
		for (int i = 0; i < 7; i++)
		{
			d["other_app_" + abilities[i]] = R(apps.Skip(2).Sum(t => t.s[i]));
			d["total_" + abilities[i]] = R(before[i]);
			d[period + "_total_" + abilities[i]] = R(gain[i]);
		}
		return d;
	}

	object Leaderboard(Req r, User u)
	{
		List<int> ids = Recorders();
		if (!ids.Contains(u.Id)) ids.Add(u.Id);
		var rows = ids.Select(id => (user: users.First(x => x.Id == id), s: Sum(records.Where(x => x.Uid == id))))
			.OrderByDescending(t => t.s.Sum()).ThenBy(t => t.user.Id).Take(20).ToList();
		List<object> data = new List<object>();
		foreach (var t in rows)
		{
			Dictionary<string, object> e = new Dictionary<string, object> { ["avatar"] = AvatarUrl(t.user, r.Base), ["nick_name"] = t.user.Nick };
			for (int i = 0; i < 7; i++) e["sum_" + abilities[i]] = R(t.s[i]);
			e["total_experience"] = R(t.s.Sum());
			data.Add(e);
		}
		Dictionary<string, object> d = Ok("ok", "data", data, "avatar", AvatarUrl(u, r.Base), "nick_name", u.Nick);
		double[] mine = UserSum(u, DateTime.MinValue, DateTime.MaxValue);
		for (int i = 0; i < 7; i++) d["sum_" + abilities[i]] = R(mine[i]);
		return d;
	}

	/// <summary>Reads the ranking measures from a pushed garden_set XML; an unreadable file counts as zeros.</summary>
	static void ReadSave(User u, byte[] xml)
	{
		u.PlantCount = u.PlantCredits = u.BestDeep = 0;
		try
		{
			XElement root = XDocument.Load(new MemoryStream(xml)).Root;
			u.PlantCount = (int?)root.Element("plant_count") ?? 0;
			u.PlantCredits = root.Elements("plant_list").Sum(p => (int?)p.Element("plant_level") ?? 0);
			u.BestDeep = root.Elements("practice_list").Select(p => (int?)p.Element("practice_med_deep") ?? 0).DefaultIfEmpty(0).Max();
		}
		catch (Exception e)
		{
			Console.WriteLine("[server] save of user " + u.Id + " not readable: " + e.Message);
		}
	}

	static int Place(List<User> order, User u)
	{
		int place = order.IndexOf(u) + 1;
		return place > 500 ? 0 : place;
	}

	object PlantRanking(Req r, User u)
	{
		List<User> order = users.Where(x => x.Save != null).OrderByDescending(x => x.PlantCredits).ThenByDescending(x => x.PlantCount).ThenBy(x => x.Id).ToList();
		List<object> data = order.Take(20).Select((x, i) => (object)new Dictionary<string, object>
		{
			["id"] = i + 1, ["user_id"] = x.Id, ["plant_count"] = x.PlantCount, ["plant_credits"] = x.PlantCredits,
			["nick_name"] = x.Nick, ["avatar"] = AvatarUrl(x, r.Base),
		}).ToList();
		return Ok("ok", "ranked", Place(order, u), "nick_name", u.Nick, "avatar", AvatarUrl(u, r.Base), "data", data);
	}

	object RelaxRanking(Req r, User u)
	{
		List<User> order = users.Where(x => x.Save != null).OrderByDescending(x => x.BestDeep).ThenBy(x => x.Id).ToList();
		List<object> data = order.Take(20).Select((x, i) => (object)new Dictionary<string, object>
		{
			["ranked"] = i + 1, ["user_id"] = x.Id, ["exercise_single_deep"] = x.BestDeep, ["nick_name"] = x.Nick,
			["avatar"] = AvatarUrl(x, r.Base), ["country_img"] = x.Country == "" ? "" : r.Base + "/img/country/" + x.Country + ".png",
		}).ToList();
		return Ok("ok", "user_ranked", Place(order, u), "data", data);
	}
}
