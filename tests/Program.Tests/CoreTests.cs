using System;
using Xunit;

// Rules of the core helpers the jobs rest on: the server's flag bytes, text to number, the login hash, server time.
public class CoreTests
{
    // CommonSF/HeroHandBookSF: flag i is bit i%8 of byte i/8; GRoleData sets and clears single flags (34.1 type 7),
    // stages and the tutorial (3997) read them, and a flag past the array is simply not set.
    [Fact]
    public void FlagsAreSingleBitsAcrossBytes()
    {
        byte[] aMark = new byte[2];
        // Flag 7 is bit 7 of byte 0 (0x80) and flag 8 is bit 0 of byte 1 (0x01). Setting a flag
        // returns its new state.
        Assert.True(GMark.Is(ref aMark, 7, true));
        GMark.Is(ref aMark, 8, true);
        Assert.Equal(new byte[] { 0x80, 0x01 }, aMark);
        Assert.True(GMark.Is(aMark, 7) && GMark.Is(aMark, 8));
        Assert.False(GMark.Is(aMark, 6) || GMark.Is(aMark, 9));
        // Clearing returns false and leaves byte 1 as it was.
        Assert.False(GMark.Is(ref aMark, 7, false));
        Assert.Equal(new byte[] { 0x00, 0x01 }, aMark);
        Assert.False(GMark.Is(aMark, GConst.E_CommonSF.eCommonSF_teachfinish1));
        // A flag past the end grows the array. 3997 / 8 = 499, so byte 499 is needed and the
        // length becomes 500.
        GMark.Is(ref aMark, 3997, true);
        Assert.Equal(500, aMark.Length);
        Assert.True(GMark.Is(aMark, GConst.E_CommonSF.eCommonSF_teachfinish1) && GMark.Is(aMark, 8));
        // A neighbouring flag stays unset, and a null array reads as not set.
        Assert.False(GMark.Is(aMark, 3996) || GMark.Is(null, 1));
    }

    // Labels (coins, heroes, rounds), the friend-search input and the update version file become numbers; text
    // that is no number (an empty input) is 0.
    [Fact]
    public void TextToNumberIsZeroWhenNotANumber()
    {
        Assert.Equal(120, "120".ToInt());
        Assert.Equal(-3, Extension.ToInt("-3"));
        // A trailing newline, as a version file line ends, still parses.
        Assert.Equal(7, "7\n".ToInt());
        Assert.Equal(0, "".ToInt());
        Assert.Equal(0, Extension.ToInt(null));
        // A partly numeric text is 0, not 12.
        Assert.Equal(0, "12a".ToInt());
    }

    // 1.71 sends MD5(account + salt) and the purchase posts send MD5 hashes: lower-case hex of the UTF-8 bytes.
    [Fact]
    public void MD5IsLowerCaseHex()
    {
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", "abc".ToMD5());
    }

    // The server sends times as OLE Automation dates (days since 1899-12-30): both conversions give the same
    // DateTime, so stage week days (GFightStageUI.CheckFightWeekDay), stamina and event times agree.
    [Fact]
    public void ServerTimeIsAnOleDate()
    {
        DateTime aTime = GConverDateTime.ConverDateTime(45000.75);
        Assert.Equal(new DateTime(2023, 3, 15, 18, 0, 0), aTime);
        Assert.Equal(DayOfWeek.Wednesday, aTime.DayOfWeek);
        Assert.Equal(aTime, 45000.75.ToDateTime());
        // .75 of a day is 18:00, and 45001.0 is the next midnight: 0.25 day later, which is 6
        // hours.
        Assert.Equal(TimeSpan.FromHours(6), 45001.0.ToDateTime() - aTime);
        DateTime aNow = new DateTime(2024, 5, 6, 7, 8, 9);
        Assert.Equal(aNow, GConverDateTime.ConverDateTime(aNow.ToOADate()));
    }
}
