// Device stand-in (simulated manikin): a CPR session as the simulated manikin records and scores it. It keeps the
// compressions and ventilations the manikin felt and answers the session service's score and statistics reads in
// the layouts SELDETO's SessionHelperBase and SELDETO.Droid.Multimanikin's ScoringHelper decode, judged against the
// guidelines the manikin was given (the active template when the session began).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Android.Bluetooth
{
    sealed class ManikinSession
    {
        readonly List<(long begin, long end, int depth, int release)> compressions = new List<(long, long, int, int)>();
        readonly List<(long time, int volume, int inflation)> ventilations = new List<(long, int, int)>();
        readonly int compressionsPerCycle, ventilationsPerCycle;
        long start = -1, stop;

        internal ManikinSession(ManikinGuidelines guidelines, int compressionsPerCycle, int ventilationsPerCycle, byte protocol, long now)
        {
            Guidelines = guidelines;
            this.compressionsPerCycle = compressionsPerCycle;
            this.ventilationsPerCycle = ventilationsPerCycle;
            IsChoking = protocol == 6 || compressionsPerCycle == 0 && ventilationsPerCycle == 0;
            stop = now;
        }

        internal ManikinGuidelines Guidelines { get; }
        internal bool IsChoking { get; }
        internal bool Started => start >= 0;
        internal int Compressions => compressions.Count;

        internal void Start(long now) => start = now;
        internal void Stop(long now) => stop = now;
        internal void AddCompression(long begin, long end, int depth, int release) => compressions.Add((begin, end, depth, release));
        // Ventilations before the first compression are pre-ventilations; they count even before an autostart.
        internal void AddVentilation(long time, int volume, int inflation) => ventilations.Add((time, volume, inflation));

        static int Rate((long begin, long end, int depth, int release) c) => (int)Math.Round(60000.0 / (c.end - c.begin));
        static int Percent(int count, int of) => of == 0 ? 0 : (int)Math.Round(count * 100.0 / of);
        static int Reduction(int count, int of, double weight) => (int)Math.Round(Percent(count, of) * weight);
        static double Deviation(IEnumerable<int> values)
        {
            var list = values.ToList();
            return list.Count == 0 ? 0 : Math.Sqrt(list.Average(v => Math.Pow(v - list.Average(), 2)));
        }

        List<(long time, int volume, int inflation)> PreVentilationList(List<(long begin, long end, int depth, int release)> cs, List<(long time, int volume, int inflation)> vs)
            => vs.Where(v => cs.Count == 0 || v.time < cs[0].begin).ToList();

        // Compressions and ventilations in the order felt, as runs of one kind: the cycles.
        static List<(bool compressions, int count)> Runs(List<(long begin, long end, int depth, int release)> cs, List<(long time, int volume, int inflation)> vs)
        {
            var runs = new List<(bool compressions, int count)>();
            foreach (var compression in cs.Select(c => (c.begin, true)).Concat(vs.Select(v => (v.time, false))).OrderBy(e => e.Item1).Select(e => e.Item2))
                if (runs.Count > 0 && runs[runs.Count - 1].compressions == compression) runs[runs.Count - 1] = (compression, runs[runs.Count - 1].count + 1);
                else runs.Add((compression, 1));
            return runs;
        }

        // Pauses without compressions (from the start, between compressions, to the stop) of the guideline's warning time or longer.
        int InactivityPeriods(List<(long begin, long end, int depth, int release)> cs, long from, long to)
        {
            var edges = new[] { from }.Concat(cs.SelectMany(c => new[] { c.begin, c.end })).Concat(new[] { to }).ToList();
            return Enumerable.Range(0, edges.Count / 2).Count(i => edges[2 * i + 1] - edges[2 * i] >= Guidelines.PauseSeconds * 1000);
        }

        static int HandsOnPercent(List<(long begin, long end, int depth, int release)> cs, long from, long to)
            => to > from ? Math.Min(100, (int)Math.Round(cs.Sum(c => c.end - c.begin) * 100.0 / (to - from))) : 0;

        // The score blob: [0] session type bits, [1] total, [2] compression score and [3..11] its reductions,
        // [12] ventilation score and [13..19] its reductions (only when the session has ventilations).
        byte[] Score(List<(long begin, long end, int depth, int release)> cs, List<(long time, int volume, int inflation)> vs, long from, long to)
        {
            var g = Guidelines;
            var n = cs.Count;
            var pre = PreVentilationList(cs, vs);
            var breaths = vs.Except(pre).ToList();
            var runs = Runs(cs, breaths);
            var r = new int[20];
            r[0] = ventilationsPerCycle == 0 ? 1 : 3;
            r[3] = Math.Max(0, (ventilationsPerCycle == 0 ? g.FlowCompressionsOnly : g.FlowSingleRescuer) - HandsOnPercent(cs, from, to));
            r[4] = Reduction(cs.Count(c => c.release > g.Release), n, 0.3);
            r[5] = Reduction(cs.Count(c => c.depth < g.DepthLow), n, 0.5);
            r[6] = g.NoDeepPenalty ? 0 : Reduction(cs.Count(c => c.depth > g.DepthHigh), n, 0.3);
            r[8] = Reduction(cs.Count(c => Rate(c) < g.RateLow), n, 0.3);
            r[9] = Reduction(cs.Count(c => Rate(c) > g.RateHigh), n, 0.3);
            if (ventilationsPerCycle > 0)
            {
                var finished = runs.Take(runs.Count - 1).Where(x => x.compressions).ToList();
                r[11] = Reduction(finished.Count(x => x.count != compressionsPerCycle), finished.Count, 0.2);
                r[13] = Reduction(breaths.Count(v => v.volume < g.VolumeLow), breaths.Count, 0.5);
                r[14] = Reduction(breaths.Count(v => v.volume > g.VolumeHigh), breaths.Count, 0.5);
                // Each cycle of compressions is due its ventilations; a session may end after the last one's compressions.
                var due = Enumerable.Range(0, runs.Count).Where(i => runs[i].compressions)
                    .Sum(i => i < runs.Count - 1 ? Math.Max(1, runs[i].count / compressionsPerCycle) : Math.Max(0, runs[i].count / compressionsPerCycle - 1));
                var given = runs.Count(x => !x.compressions && x.count == ventilationsPerCycle);
                r[17] = Reduction(Math.Max(0, due - given), due, 0.5);
                if (g.PreVentilations)
                {
                    r[18] = Math.Min(100, Math.Max(0, g.PreVentilationsMinimum - pre.Count) * 10);
                    r[19] = Math.Min(100, Math.Max(0, pre.Count - g.PreVentilationsMaximum) * 10);
                }
                r[12] = Math.Max(0, 100 - r.Skip(13).Sum());
            }
            r[2] = n == 0 ? 0 : Math.Max(0, 100 - r.Skip(3).Take(9).Sum());
            r[1] = ventilationsPerCycle == 0 ? r[2] : (r[2] + r[12]) / 2;
            return r.Select(x => (byte)x).ToArray();
        }

        internal byte[] Scoring() => Score(compressions, ventilations, Math.Max(start, 0), stop);

        // The race (moving-average) score: the last ten compressions, from the first of them to the last.
        internal byte[] MovingAverageScoring()
        {
            var recent = compressions.Skip(Math.Max(0, compressions.Count - 10)).ToList();
            return Score(recent, ventilations.Where(v => v.time >= recent[0].begin).ToList(), recent[0].begin, recent[recent.Count - 1].end);
        }

        internal byte[] CompressionGeneral()
        {
            var g = Guidelines;
            var n = compressions.Count;
            var cycles = Runs(compressions, ventilations.Except(PreVentilationList(compressions, ventilations)).ToList()).Where(x => x.compressions).Select(x => x.count).ToList();
            var withoutErrors = compressions.Count(c => c.depth >= g.DepthLow && c.depth <= g.DepthHigh && c.release <= g.Release && Rate(c) >= g.RateLow && Rate(c) <= g.RateHigh);
            return new LittleEndian().U16(n).U16(cycles.Count).U16(cycles.Count == 0 ? 0 : n / cycles.Count).U16(cycles.Count == 0 ? 0xFFFF : cycles.Min())
                .U16(cycles.DefaultIfEmpty().Max()).U16(Started ? InactivityPeriods(compressions, start, stop) : 0).U16(withoutErrors)
                .U16((int)(compressions.Sum(c => c.end - c.begin) / 1000)).U8(HandsOnPercent(compressions, start, stop));
        }

        // Every compression the simulated manikin feels is in the right place.
        internal byte[] HandPosition() => new[] { (byte)(compressions.Count == 0 ? 0 : 100) };

        internal byte[] CompressionDepth()
        {
            var g = Guidelines;
            var n = compressions.Count;
            return new LittleEndian().U8(n == 0 ? 0 : (int)Math.Round(compressions.Average(c => c.depth))).F32(Deviation(compressions.Select(c => c.depth)))
                .U8(Percent(compressions.Count(c => c.depth >= g.DepthLow && c.depth <= g.DepthHigh), n)).U8(Percent(compressions.Count(c => c.depth < g.DepthLow), n))
                .U8(Percent(compressions.Count(c => c.depth > g.DepthHigh), n)).U8(Percent(compressions.Count(c => c.release <= g.Release), n));
        }

        internal byte[] CompressionRate()
        {
            var g = Guidelines;
            var n = compressions.Count;
            return new LittleEndian().U8(n == 0 ? 0 : (int)Math.Round(compressions.Average(Rate))).F32(Deviation(compressions.Select(Rate)))
                .U8(Percent(compressions.Count(c => Rate(c) >= g.RateLow && Rate(c) <= g.RateHigh), n)).U8(Percent(compressions.Count(c => Rate(c) < g.RateLow), n))
                .U8(Percent(compressions.Count(c => Rate(c) > g.RateHigh), n));
        }

        internal byte[] VentilationGeneral()
        {
            var breaths = ventilations.Except(PreVentilationList(compressions, ventilations)).ToList();
            var cycles = Runs(compressions, breaths).Where(x => !x.compressions).Select(x => x.count).ToList();
            return new LittleEndian().U16(breaths.Count).U16(cycles.Count).U16(cycles.Count == 0 ? 0 : breaths.Count / cycles.Count)
                .U16(cycles.Count == 0 ? 0xFFFF : cycles.Min()).U16(cycles.DefaultIfEmpty().Max()).U16(breaths.Count == 0 ? 0 : (int)breaths.Average(v => v.inflation));
        }

        internal byte[] VentilationVolume()
        {
            var g = Guidelines;
            var breaths = ventilations.Except(PreVentilationList(compressions, ventilations)).ToList();
            var m = breaths.Count;
            return new LittleEndian().U16(m == 0 ? 0 : (int)Math.Round(breaths.Average(v => v.volume))).F32(Deviation(breaths.Select(v => v.volume)))
                .U8(Percent(breaths.Count(v => v.volume >= g.VolumeLow && v.volume <= g.VolumeHigh), m)).U8(Percent(breaths.Count(v => v.volume < g.VolumeLow), m))
                .U8(Percent(breaths.Count(v => v.volume > g.VolumeHigh), m));
        }

        internal byte[] PreVentilations() => new[] { (byte)PreVentilationList(compressions, ventilations).Count };

        internal byte[] EpisodeDuration() => Started ? new LittleEndian().U32(start).U32(stop).U32(stop - start) : new LittleEndian().U32(0).U32(0).U32(0);
    }

    // The guidelines a manikin judges by, read from a template's values in the layouts of SELDETO's guideline classes
    // (a Little Baby takes its pre-ventilations from the BLS override flags the app writes).
    sealed class ManikinGuidelines
    {
        internal ManikinGuidelines(IDictionary<Guid, byte[]> template)
        {
            int U8(int id, int index) => template.TryGetValue(SimulatedManikin.Zalrevel(id), out var v) && v.Length > index ? v[index] : 0;
            int U16(int id, int index) => U8(id, index) | U8(id, index + 1) << 8;
            Detection = U8(0x232, 0);
            DepthLow = U8(0x233, 0);
            DepthHigh = U8(0x233, 1);
            NoDeepPenalty = U8(0x233, 2) != 0;
            Release = U8(0x234, 0);
            RateLow = U8(0x235, 0);
            RateHigh = U8(0x235, 1);
            FlowSingleRescuer = U8(0x236, 0);
            FlowCompressionsOnly = U8(0x236, 2);
            PauseSeconds = U8(0x236, 3);
            VentilationDetection = U16(0x240, 0);
            VolumeLow = U16(0x241, 0);
            VolumeHigh = U16(0x241, 2);
            PreVentilations = U8(0x247, 0) != 0 || (U8(0x256, 0) & 0x10) != 0;
            PreVentilationsMinimum = U8(0x247, 1);
            PreVentilationsMaximum = U8(0x247, 2);
        }

        internal int Detection, DepthLow, DepthHigh, Release, RateLow, RateHigh, FlowSingleRescuer, FlowCompressionsOnly, PauseSeconds,
            VentilationDetection, VolumeLow, VolumeHigh, PreVentilationsMinimum, PreVentilationsMaximum;
        internal bool NoDeepPenalty, PreVentilations;
    }

    // Builds a characteristic value, little-endian as the manikins send it.
    sealed class LittleEndian
    {
        readonly List<byte> bytes = new List<byte>();
        internal LittleEndian U8(int value) { bytes.Add((byte)Math.Clamp(value, 0, 0xFF)); return this; }
        internal LittleEndian U16(int value) { value = Math.Clamp(value, 0, 0xFFFF); bytes.Add((byte)value); bytes.Add((byte)(value >> 8)); return this; }
        internal LittleEndian U32(long value) { for (var i = 0; i < 4; i++) bytes.Add((byte)(value >> (8 * i))); return this; }
        internal LittleEndian F32(double value) { bytes.AddRange(BitConverter.GetBytes((float)value)); return this; }
        public static implicit operator byte[](LittleEndian value) => value.bytes.ToArray();
    }
}
