// Rules the jobs rest on: BigInt arithmetic and display, DicParser's table format, and the shipped data tables.
using System.Collections;
using System.Globalization;
using UnityEngine;
using Xunit;

public class BigIntTests
{
    [Fact]
    public void ArithmeticKeepsSignAndTruncates()
    {
        // The starting gold is 10^21, beyond the range of a long, so this subtraction checks
        // arithmetic past 64 bits: 10^21 − 250 = 999999999999999999750.
        BigInt gold = new BigInt("1000000000000000000000");
        BigInt cost = 250;
        Assert.Equal("999999999999999999750", (gold - cost).ToString());
        Assert.Equal("-250", (-cost).ToString());
        // Division truncates toward zero, so −7 / 2 gives −3 rather than −4, matching 7 / 2 = 3.
        Assert.Equal("-3", (new BigInt(-7) / 2).ToString());
        Assert.Equal("3", (new BigInt(7) / 2).ToString());
        Assert.Equal("2000000000000000000000", (gold * 2).ToString());
        Assert.True(cost < gold && gold >= cost && -cost < 0);
        // A float cast drops the fraction, so 0.9f becomes 0.
        Assert.Equal("0", ((BigInt)0.9f).ToString());
    }

    [Fact]
    public void EqualityIsByValueAndNullSafe()
    {
        BigInt a = new BigInt("42"), b = 42, none = null;
        Assert.True(a == b);
        Assert.False(a != b);
        // The == and != operators must accept null on either side without throwing, and a null
        // value never equals a real one.
        Assert.True(none == null);
        Assert.True(a != null && null != a);
        Assert.False(a == none);
    }

    [Fact]
    public void ToStringRoundTripsAndGameDisplayShortens()
    {
        BigInt big = new BigInt("123456789012345678901234567890");
        Assert.Equal(big, new BigInt(big.ToString()));
        Assert.Equal("999", new BigInt(999).ToGameDisplay());
        // Shortened display keeps three significant digits: 1234 reads "1.23K". Trailing zeros are
        // dropped, so 4500000 reads "4.5M". The sign is kept, and 10^15 reads "1aa".
        Assert.Equal("1.23K", new BigInt(1234).ToGameDisplay());
        Assert.Equal("4.5M", new BigInt(4500000).ToGameDisplay());
        Assert.Equal("-12B", new BigInt(-12000000000L).ToGameDisplay());
        Assert.Equal("1aa", new BigInt("1000000000000000").ToGameDisplay());
    }
}

public class DataTableTests
{
    [Fact]
    public void ParserReadsHeaderSkipsCommentsAndStopsAtBlankLine()
    {
        var p = new DicParser();
        // The first row names the columns. The row starting with "//" is skipped, and the empty
        // line ends the table, so the row after it is never read. A lowercase "true" reads as
        // false.
        p.Parsing("index\tname\tok\n1\tone\tTRUE\n// 9\tcomment\tTRUE\n2\ttwo\ttrue\n\n3\tafter blank\tTRUE\n");
        Assert.True(p.Next());
        Assert.Equal(1, p.GetInt("index"));
        Assert.True(p.GetBool("ok"));
        Assert.True(p.Next());
        Assert.Equal("two", p.GetString("name"));
        Assert.False(p.GetBool("ok"));
        Assert.False(p.Next());
    }

    [Fact]
    public void FractionsReadTheSameOnACommaDecimalLocale()
    {
        // de-DE writes decimals with a comma, yet table fractions written with a dot must still
        // read as 0.5. The finally block puts the invariant culture back for the other tests.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            var p = DicParser.Read("DataTable/level");
            p.Next(); p.Next();
            Assert.Equal(0.5f, p.GetFloat("RPM"));
            // The cached table is cleared before Ready, so the check sees the table as read under
            // the comma locale.
            DicTrooperSkill.dicData = null;
            DicTrooperSkill.Ready("DataTable/trooper_skill");
            Assert.Equal(0.5f, DicTrooperSkill.Data(1).skillSetAll[5].value);	// fever-atk_0.5
        }
        finally { CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }
    }

    [Fact]
    public void EveryTableLoadsThroughSuperManager()
    {
        Play.Fresh();
        SuperManager.LoadDicLang();
        // LoadDic is an enumerator; draining MoveNext runs every step to the end with no engine
        // frames.
        IEnumerator load = SuperManager.LoadDic();
        while (load.MoveNext()) { }
        // 110 is the size of the shipped enemy table, so a missing or cut table fails here.
        Assert.Equal(110, DicEnemy.MaxIndex);
        Assert.NotNull(DicClear.Data(100));
        Assert.NotNull(DicEnemyName.Data("12_01"));
        Assert.False(string.IsNullOrEmpty(Msg.READY_WORLD));
    }
}
