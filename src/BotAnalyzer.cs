/*
 * Reads a CSV of bot game results and derives win statistics from it. loadCSV stores the path and
 * name, parses the file with CSVReader, counts Won and Lost rows, and collects the moves, shuffles
 * and scores of each win. From those it computes averages, extremes, rounded score predictions,
 * and the smallest move count at which the wanted share of all rows has been won. Sum and Average
 * are standalone helpers that loadCSV does not use.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

public class BotAnalyzer
{
    public string _csvPath = string.Empty;
    public string _filename = string.Empty;

    public List<Dictionary<string, object>> csv = null;
    public int WonCount = 0;
    public int LostCount = 0;
    public float WonPercent = 0.0f;
    public float avgMovesCount;
    public int minMovesCount;
    public int maxMovesCount;
    public float avgScoreBeforeParty;
    public int minScoreBeforeParty;
    public int maxScoreBeforeParty;
    public float avgFinalScore;
    public int minFinalScore;
    public int maxFinalScore;
    public int firstScorePredict;
    public int secondScorePredict;
    public int thirdScorePredict;

    public List<int> WonMovesCount = new List<int>();
    public List<int> WonShufflesCount = new List<int>();
    public List<int> WonScoreBeforPartyTime = new List<int>();
    public List<int> WonFinalScore = new List<int>();
    public List<int> WonPartyScore = new List<int>();
   
    public Dictionary<int, int> movesCountWonDistribution = new Dictionary<int, int>();
    public int idealMoveCount = 0;
    /// <summary>
    /// Target fraction (0 to 1) of all rows, counting every status, used to pick idealMoveCount;
    /// the constructor overrides this default.
    /// </summary>
    public float idealPercent = 0.35f;

    public BotAnalyzer(float wantedPercent)
    {
        idealPercent = wantedPercent;
    }

    public string getFullPathAndFile()
    {
        return _csvPath + _filename + ".csv";
    }

    public void loadCSV(string path, string filename)
    {
        _csvPath = path;
        _filename = filename;
        // A missing file returns early with csv still null and the statistics untouched;
        // totalCount then reports 0.
        if (!System.IO.File.Exists(_csvPath + _filename + ".csv"))
        {
            return;
        }
        // Only this histogram is recreated on each call; the counters and Won lists keep
        // accumulating across calls on the same instance.
        movesCountWonDistribution = new Dictionary<int, int>();
        csv = CSVReader.Read(File.ReadAllText(_csvPath + _filename + ".csv"));
        for (int i=0; i< csv.Count; i++)
        {
            // Rows are keyed by header name. Any status other than Won or Lost counts toward
            // csv.Count but toward neither tally. Each Won row needs integer Moves, Shuffles,
            // ScoreBeforPartyTime, FinalScore and PartyScore values, or int.Parse throws.
            switch (csv[i]["EndStatus"].ToString())
            {
                case "Won":
                    WonCount++;
                    WonMovesCount.Add(int.Parse(csv[i]["Moves"].ToString()));
                    WonShufflesCount.Add(int.Parse(csv[i]["Shuffles"].ToString()));
                    WonScoreBeforPartyTime.Add(int.Parse(csv[i]["ScoreBeforPartyTime"].ToString()));
                    WonFinalScore.Add(int.Parse(csv[i]["FinalScore"].ToString()));
                    WonPartyScore.Add(int.Parse(csv[i]["PartyScore"].ToString()));
                    // Histogram over wins only, mapping each move count to the number of won games
                    // that used it.
                    if (movesCountWonDistribution.ContainsKey(int.Parse(csv[i]["Moves"].ToString())))
                    {
                        movesCountWonDistribution[int.Parse(csv[i]["Moves"].ToString())]++;
                    }
                    else
                    {
                        movesCountWonDistribution.Add(int.Parse(csv[i]["Moves"].ToString()), 1);
                    }
                    break;
                case "Lost":
                    LostCount++;
                    break;
                default:

                    break;
            }
        }
        // With no Won or Lost rows this divides 0 by 0 and gives NaN. Example: 30 won and 70 lost
        // gives 30.
        WonPercent = (float)WonCount / (WonCount + LostCount) * 100.0f;
        // Min, Max and Average throw on empty lists, hence the guard; without wins these fields
        // keep their previous values.
        if (WonCount > 0)
        {
            avgMovesCount = float.Parse(WonMovesCount.Average().ToString());
            maxMovesCount = WonMovesCount.Max();
            minMovesCount = WonMovesCount.Min();
            avgScoreBeforeParty = float.Parse(WonScoreBeforPartyTime.Average().ToString());
            maxScoreBeforeParty = WonScoreBeforPartyTime.Max();
            minScoreBeforeParty = WonScoreBeforPartyTime.Min();
            avgFinalScore = float.Parse(WonFinalScore.Average().ToString());
            maxFinalScore = WonFinalScore.Max();
            minFinalScore = WonFinalScore.Min();
            // Half the lowest pre-party score is taken with integer division, then rounded down to
            // tens (1235/2 = 617 gives 610). The two averages are truncated to int and rounded
            // down to hundreds.
            firstScorePredict = Common.RoundTenDown(minScoreBeforeParty / 2);
			secondScorePredict = Common.RoundHundredDown((int)avgScoreBeforeParty);
			thirdScorePredict = Common.RoundHundredDown((int)avgFinalScore);
            // Sorts final scores from highest to lowest.
            WonFinalScore.Sort((x, y) => y.CompareTo(x));
        }
        float add_percent = 0.0f;
        // Walks move counts upward, adding each count's wins as a fraction of all rows, and stops
        // at the first count where the running share reaches idealPercent. Example: 100 rows with
        // 15 wins at 20 moves and 25 wins at 22 moves, and idealPercent 0.35: the share goes 0.15
        // then 0.40, so idealMoveCount becomes 22. If the share never gets there, idealMoveCount
        // keeps its value.
        for (int i=0; i<= maxMovesCount; i++)
        {
            if (movesCountWonDistribution.ContainsKey(i))
            {
                add_percent += (float)movesCountWonDistribution[i] / csv.Count;
                if(add_percent >= idealPercent)
                {
                    idealMoveCount = i;
                    break;
                }
            }
        }
    }

    public int totalCount()
    {
        if (csv == null)
        {
            return 0;
        }
        return csv.Count;
    }

    public int Sum(params int[] values)
    {
        int result = 0;
        for (int i = 0; i < values.Length; i++)
        {
            result += values[i];
        }
        return result;
    }

    /// <summary>
    /// Decimal division keeps the fraction, so Average(1, 2) is 1.5; a call with no values divides
    /// by zero and throws.
    /// </summary>
    public decimal Average(params int[] values)
    {
        int result = Sum(values);
        decimal avg = (decimal)result / values.Length;
        return avg;
    }
    
}
