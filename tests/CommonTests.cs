/*
 * Calls Common's static helpers directly, with no service or scene, and compares the exact strings
 * and numbers they return for fixed inputs. The decryption fact builds its own ciphertext with the
 * framework's TripleDES, so the expected plaintext is known before Common.Decrypt runs.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Xunit;

public class CommonTests
{
    [Fact]
    public void MoneyTextAndDigitsReadBack()
    {
        Assert.Equal("10,000", Common.ConvertStringMoney(10000));
        Assert.Equal("-1,500", Common.ConvertStringMoney(-1500));
        Assert.Equal("0", Common.ConvertStringMoney(0));
        Assert.Equal(10000, Common.GetInputFieldNumber("10,000"));
        // Separators are dropped and the remaining digits read as one number, so "2.0.1" gives
        // 201.
        Assert.Equal(201, Common.ConvertStringMoneyToNumber("2.0.1"));
        // Empty input gives 0 rather than an exception.
        Assert.Equal(0, Common.GetInputFieldNumber(""));
    }

    [Fact]
    public void ShortMoneyTakesTheLargestUnitReached()
    {
        // 1500000 reaches a million and shows as 1.5M, while 999 reaches no unit and stays as it
        // is.
        Assert.Equal("1.5M", Common.ConvertSubMoneyString(1500000, 3, false));
        Assert.Equal("999", Common.ConvertSubMoneyString(999, 3, false));
        // With true a space goes before the unit, and 1234.5 / 1000 = 1.2345 is shown as 1.235.
        Assert.Equal("1.235 K", Common.ConvertSubMoneyString(1234.5, 3, true));
        // 2e13 / 1e12 = 20 gives 20T; the next line gives 2e9 / 1e9 = 2 as 2B.
        Assert.Equal("20T", Common.ConvertSubMoneyString(2e13, 5, false));
        Assert.Equal("2B", Common.ConvertSubMoneyString(2e9, 3, false));
    }

    [Fact]
    public void RichTextTagsAndColours()
    {
        Assert.Equal("<color=#FF0000>a</color>", Common.FillColorString("a", Common.HEX_RED));
        Assert.Equal("<size=35>a</size>", Common.SetSizeString("a", 35));
        // ParseColor gives channels from 0 to 1, so red is 1 and green is 0.
        Assert.Equal(1f, Common.ParseColor(Common.HEX_RED).r);
        Assert.Equal(0f, Common.ParseColor(Common.HEX_RED).g);
    }

    [Fact]
    public void UnixMillisecondsAndJsonWrapping()
    {
        // The result is converted to UTC before comparing, so the check does not depend on the
        // machine's time zone.
        Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5, DateTimeKind.Utc), Common.ConvertLongToDateTime(1767323045000).ToUniversalTime());
        // The raw array becomes the value of a "datas" member.
        Assert.Equal("{\"datas\":[1]}", Common.ConvertJsonDatas("[1]"));
    }

    [Fact]
    public void DecryptReadsTripleDesOfTheKeyHash()
    {
        byte[] hash = MD5.HashData(Encoding.UTF8.GetBytes("key"));
        using (TripleDES des = TripleDES.Create())
        {
            // The 16-byte MD5 of the key plus its first 8 bytes makes a 24-byte key. With ECB and
            // PKCS7 this matches what Decrypt must read, and the accented text also checks the
            // UTF-8 round trip.
            des.Key = hash.Concat(hash.Take(8)).ToArray();
            des.Mode = CipherMode.ECB;
            des.Padding = PaddingMode.PKCS7;
            byte[] plain = Encoding.UTF8.GetBytes("Xin chào ảnh");
            string cipher = Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(plain, 0, plain.Length));
            Assert.Equal("Xin chào ảnh", Common.Decrypt(cipher, "key"));
        }
    }
}
