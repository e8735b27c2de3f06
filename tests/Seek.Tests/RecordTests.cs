/*
 * Tests DataParse's conversion between structs and bytes, Net.Converter's byte-order swaps, and
 * CSV-driven config rows. In the Rec structs, MyType sets how many array elements go on the wire
 * and Pack sets field alignment; every asserted offset and length follows from those two. The CSV
 * tests build ReadCsvTools text in memory or on disk and check FishConfig, FishData, GunLvData and
 * DictMgr's pool table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Engine;
using UnityEngine;
using Xunit;

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct RecInner { public int X; public byte Y; }

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct RecAll
{
    public byte B; public int I; public short S; public uint U; public ushort US; public long L; public float F; public double D;
    /// <summary>
    /// A fixed count of 3: the two-element array is written padded with a zero byte and reads back
    /// as {1, 2, 0}.
    /// </summary>
    [MyType(3)] public byte[] Bytes;
    [MyType(2)] public int[] Ints;
    [MyType(2)] public uint[] UInts;
    [MyType(2)] public short[] Shorts;
    [MyType(2)] public ushort[] UShorts;
    /// <summary>
    /// With 0x0203 the grid comes back as 2 rows of 3 bytes, and short rows are zero-padded.
    /// </summary>
    [MyType(0x0203)] public byte[][] Grid;
    public RecInner Inner;
    [MyType(2)] public RecInner[] Inners;
}

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct RecTail { public byte A; [MyType(2)] public RecInner[] Items; public byte B; }

// The empty trailing array (no bytes on the wire) makes the runtime lay these out by its own rules, so reflection
// reads no misaligned int, which is a bus error on arm64.
[StructLayout(LayoutKind.Sequential, Pack = 1)]
public struct RecPack1 { public byte A; public int B; public byte[] Tail; }

[StructLayout(LayoutKind.Sequential, Pack = 2)]
public struct RecPack2 { public byte A; public int B; public byte C; public byte[] Tail; }

[StructLayout(LayoutKind.Sequential, Pack = 8)]
public struct RecPack8 { public byte A; public long B; public int C; }

[StructLayout(LayoutKind.Sequential, Pack = 8)]
public struct RecWide { public byte A; public ulong B; public char C; public int D; }

[StructLayout(LayoutKind.Sequential, Pack = 4)]
public struct RecUnsized { public short N; public int[] Rest; }

/// <summary>Jobs 21 and 22: binary records (DataParse, Net.Converter) and CSV rows.</summary>
public class RecordTests : GameTest
{
    [Fact]
    public void ARecordOfEveryFieldTypeRoundTripsAndConverterSwapsByteOrder()
    {
        RecAll r = new RecAll
        {
            B = 7, I = -5, S = -300, U = 4000000000, US = 65000, L = -1L << 40, F = 1.5f, D = -2.25,
            Bytes = new byte[] { 1, 2 }, Ints = new[] { 9 }, UInts = new uint[] { 1, 2 }, Shorts = new short[] { -1, 2 },
            UShorts = new ushort[] { 3, 4 }, Grid = new[] { new byte[] { 1, 2, 3 }, new byte[] { 4 } },
            Inner = new RecInner { X = 11, Y = 12 }, Inners = new[] { new RecInner { X = 13, Y = 14 }, new RecInner { X = 15, Y = 16 } },
        };
        byte[] bytes = DataParse.StructToBytes(r);
        Assert.Equal(100, bytes.Length);
        Assert.Equal(100, DataParse.GetStructLength<RecAll>());
        Assert.Equal(-5, BitConverter.ToInt32(bytes, 4));
        Assert.Equal(-1L << 40, BitConverter.ToInt64(bytes, 20));
        Assert.Equal(11, BitConverter.ToInt32(bytes, 76));

        RecAll back = DataParse.BytesToStruct<RecAll>(bytes);
        Assert.Equal((r.B, r.I, r.S, r.U, r.US, r.L, r.F, r.D), (back.B, back.I, back.S, back.U, back.US, back.L, back.F, back.D));
        Assert.Equal(new byte[] { 1, 2, 0 }, back.Bytes);
        Assert.Equal(new[] { 9, 0 }, back.Ints);
        Assert.Equal(r.UInts, back.UInts);
        Assert.Equal(r.Shorts, back.Shorts);
        Assert.Equal(r.UShorts, back.UShorts);
        Assert.Equal(new[] { new byte[] { 1, 2, 3 }, new byte[] { 4, 0, 0 } }, back.Grid);
        Assert.Equal(r.Inner, back.Inner);
        Assert.Equal(r.Inners, back.Inners);

        // GetBigEndian reverses the byte order for each integer and float type. GetLittleEndian
        // leaves the value as it is.
        Assert.Equal(0x04030201, Net.Converter.GetBigEndian(0x01020304));
        Assert.Equal((ushort)0x0201, Net.Converter.GetBigEndian((ushort)0x0102));
        Assert.Equal(0x04030201u, Net.Converter.GetBigEndian(0x01020304u));
        Assert.Equal(0x0807060504030201L, Net.Converter.GetBigEndian(0x0102030405060708L));
        Assert.Equal(BitConverter.GetBytes(1.5).Reverse(), BitConverter.GetBytes(Net.Converter.GetBigEndian(1.5)));
        Assert.Equal(BitConverter.GetBytes(1.5f).Reverse(), BitConverter.GetBytes(Net.Converter.GetBigEndian(1.5f)));
        Assert.Equal(0x01020304, Net.Converter.GetLittleEndian(0x01020304));
        AssertNoErrors();
    }

    [Fact]
    public void FieldsAlignToTheSmallerOfPackAndTheirSizeAndRecordsRoundUpToPack()
    {
        byte[] p1 = DataParse.StructToBytes(new RecPack1 { A = 1, B = 2, Tail = new byte[0] });
        // Pack 1 puts B right after A, giving 5 bytes. Pack 2 puts B at 2 and C at 6, then pads to
        // 8.
        Assert.Equal(new byte[] { 1, 2, 0, 0, 0 }, p1);
        byte[] p2 = DataParse.StructToBytes(new RecPack2 { A = 1, B = 2, C = 3, Tail = new byte[0] });
        Assert.Equal(new byte[] { 1, 0, 2, 0, 0, 0, 3, 0 }, p2);
        byte[] p8 = DataParse.StructToBytes(new RecPack8 { A = 1, B = 2, C = 3 });
        // Pack 8 puts B at 8 and C at 16, then rounds the 20 bytes up to 24.
        Assert.Equal(24, p8.Length);
        Assert.Equal((2L, 3), (BitConverter.ToInt64(p8, 8), BitConverter.ToInt32(p8, 16)));
        Assert.Equal(new[] { 5, 8, 24 }, new[] { DataParse.GetStructLength<RecPack1>(), DataParse.GetStructLength<RecPack2>(), DataParse.GetStructLength<RecPack8>() });
        Assert.Equal(3, DataParse.BytesToStruct<RecPack2>(p2).C);
        RecWide wide = new RecWide { A = 1, B = ulong.MaxValue - 1, C = 'z', D = -4 };
        Assert.Equal(24, DataParse.StructToBytes(wide).Length);
        Assert.Equal(24, DataParse.GetStructLength<RecWide>());
        Assert.Equal(wide, DataParse.BytesToStruct<RecWide>(DataParse.StructToBytes(wide)));

        RecTail tail = new RecTail { A = 1, Items = new[] { new RecInner { X = 2, Y = 3 }, new RecInner { X = 4, Y = 5 } }, B = 6 };
        // Items is aligned to 4 and takes 2 x 8 bytes to 20, B sits at 20, and the record rounds
        // up to 24. Two records make 48 bytes, and the 2 trailing bytes are too few for a third
        // record, so exactly two are read.
        Assert.Equal(24, DataParse.StructToBytes(tail).Length);
        Assert.Equal(24, DataParse.GetStructLength<RecTail>());
        byte[] list = DataParse.StructListToBytes(new List<RecTail> { tail, tail });
        List<RecTail> tails = DataParse.BytesToStructList<RecTail>(list.Concat(new byte[] { 9, 9 }).ToArray());
        Assert.Equal(2, tails.Count);
        Assert.Equal((6, 5), (tails[1].B, tails[1].Items[1].Y));

        // Rest has no MyType, so it is written at its actual length: N at 0, padding, then two
        // ints at 4, which gives 12 bytes.
        byte[] unsized = DataParse.StructToBytes(new RecUnsized { N = 3, Rest = new[] { 7, 8 } });
        Assert.Equal(12, unsized.Length);
        Assert.Equal(new[] { 7, 8 }, DataParse.BytesToStruct<RecUnsized>(unsized.Concat(new byte[] { 1, 1 }).ToArray()).Rest);

        // Ten bytes are too few for a 24-byte record. The call throws and logs an error that ends
        // with both lengths.
        Assert.ThrowsAny<Exception>(() => DataParse.BytesToStruct<RecPack8>(new byte[10]));
        Assert.Contains(Host.Errors, e => e.EndsWith("数据长度： 10结构体长度：24"));
    }

    const string FishHead = "ID,FishName,ResID,SizeIndex,FishMinScale,FishMaxScale,FishEncyScale,FishMinRate,FishMaxRate,MinLessHit,MaxLessHit,MinSpeed,MaxSpeed,DeadProb,DeadProbRange,BonusRate,zhanxiantexiao,PathIndexArr,DieSound,DieEffectID,DeadEffectScale,MoveEffectID,GetEffectID,HitRate,BloodDown,BloodTop,EpochTime,VanishTime,FishNunDown,FishNumTop,RefreshTimeDwon,RefreshTimeTop,OneRefreshTimeDwon,OneRefreshTimeTop,ItemType,DropID,DropNum,DropRate,IceBoomScale,IceScale,ShowTime,LimitGroup,LimitCount,FishSpace";
    const string FishRow = "101,shark,5,2,0.5,1.5,0.8,30,60,1,3,1.5,2.5,40,100,2,yes,3|7|12,die,9,1.2,4,6,50,10,20,30,40,1|2|3|4,5|6,7,8,9|10|11,12|13|14|15,1|2,1001|1002|1003,5|6,0.5,1.1,1.2,1.5,4,2,0.75";

    static ReadCsvTools Csv(params string[] lines)
    {
        // Wraps the rows in a comment line above the header and a types line below it, with CRLF
        // endings.
        return new ReadCsvTools("# table\r\n" + lines[0] + "\r\ntypes\r\n" + string.Join("\r\n", lines.Skip(1)) + "\r\n", 2, 4, 1);
    }

    [Fact]
    public void ThePoolTableIsReadFromTheListedCsvKeyedByIdAndType()
    {
        Directory.CreateDirectory(Host.PersistentDataPath);
        File.WriteAllText(Path.Combine(Host.PersistentDataPath, "folder.json"), "{\"m_assetBaseData\":[{\"m_strAssetName\":\"Theme\",\"m_strAssetPath\":\"Theme.csv\"}]}");
        // The blank line is skipped. The second 12_3 row replaces the first, while 12_3 keeps its
        // first place in key order.
        File.WriteAllText(Path.Combine(Host.PersistentDataPath, "Theme.csv"), "# pool\r\nID,Type,Path,Count,LifeTime\r\nint,int,string,int,float\r\n12,3,Prefab/Pool/a,5,1.5\r\n7,1,Prefab/Pool/b,2,0\r\n\r\n12,3,Prefab/Pool/c,6,2\r\n");
        AssetLoadManager.Instance.InitAssetBundlePath();
        AssetLoadManager.Instance.LoadAssetData(null, "folder");
        // LoadPoolTable is non-public and is invoked through reflection.
        typeof(DictMgr).GetMethod("LoadPoolTable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(DictMgr.Instance, null);

        Dictionary<string, PoolTable> pools = DictMgr.Instance.m_dictPoolTable;
        Assert.Equal(new[] { "12_3", "7_1" }, pools.Keys);
        Assert.Equal(("Prefab/Pool/c", 6, 2f), (pools["12_3"].m_path, pools["12_3"].m_count, pools["12_3"].m_lifeTime));
        Assert.Equal(("Prefab/Pool/b", 1), (pools["7_1"].m_path, pools["7_1"].m_type));
        AssertNoErrors();
    }

    [Fact]
    public void FishAndGunRowsParseListsPathsBornEntriesAndDrops()
    {
        // The second row replaces PathIndexArr with 1 to 40 and empties ItemType, DropID, DropNum
        // and DropRate.
        string bare = string.Join(",", FishRow.Split(',').Select((c, i) => i == 17 ? string.Join("|", Enumerable.Range(1, 40)) : i >= 34 && i <= 37 ? "" : c));
        ReadCsvTools data = Csv(FishHead, FishRow, bare);
        FishConfig fish = new FishConfig(data, 0);
        Assert.Equal((101, "shark", 3), (fish.m_fishID, fish.m_fishName, (int)fish.m_pathIndexCount));
        // Paths fill a fixed array of 32 that is zero-padded past the 3 given. The born lists
        // likewise pad to 4 entries with zeros.
        Assert.Equal(32, fish.m_pathIndexArr.Length);
        Assert.Equal(new short[] { 3, 7, 12, 0 }, fish.m_pathIndexArr.Take(4));
        Assert.Equal(new[] { 1, 2, 3, 4 }, fish.m_fishBornList.Select(b => b.m_userCount));
        Assert.Equal(new[] { 5, 6, 0, 0 }, fish.m_fishBornList.Select(b => b.m_fishNumTop));
        Assert.Equal(new[] { 9, 10, 11, 0 }, fish.m_fishBornList.Select(b => b.m_oneRefreshTimeDwon));
        Assert.Equal(new[] { 12, 13, 14, 15 }, fish.m_fishBornList.Select(b => b.m_oneRefreshTimeTop));
        // The drop count comes from the 3 DropIDs. Shorter item-type and rate lists are padded
        // with 0.
        Assert.Equal(3, fish.m_dropListCount);
        Assert.Equal(new[] { 1, 2, 0 }, fish.m_fishDropConfig.Select(d => d.m_itemType));
        Assert.Equal(new[] { 1001, 1002, 1003 }, fish.m_fishDropConfig.Select(d => d.m_dropID));
        Assert.Equal(new[] { 0.5f, 0f, 0f }, fish.m_fishDropConfig.Select(d => d.m_dropRate));
        Assert.Equal(1.5f, fish.m_showTime);

        FishConfig plain = new FishConfig(data, 1);
        // With 40 paths only 32 are kept, and the last one is 32. Empty drop columns give a count
        // of 0 but still a one-element drop array.
        Assert.Equal((32, 0, 1), ((int)plain.m_pathIndexCount, (int)plain.m_dropListCount, plain.m_fishDropConfig.Length));
        Assert.Equal(32, plain.m_pathIndexArr[31]);

        FishData row = new FishData(data, 0);
        Assert.Equal(SystemManager.StringToGBKArray("shark"), row.m_fishName);
        // The name is stored as GBK bytes and ShowTime 1.5 becomes 1500. EpochTime is kept as a
        // byte.
        Assert.Equal((1500, 4, 2, 0.75f, (byte)30), (row.m_showTime, row.m_limitGroup, row.m_limitCount, row.m_fishSpace, row.m_epochTime));
        Assert.Equal(new[] { 12, 13, 14, 15 }, row.m_fishBornList.Select(b => b.m_oneRefreshTimeTop));
        Assert.Equal(new[] { 5, 6, 0 }, row.m_fishDropConfig.Select(d => d.m_dropNum));
        Assert.Single(new FishData(data, 1).m_fishDropConfig);

        GunLvData gun = new GunLvData(Csv("LV,Need_Diamond,Reward_Coin", "3,-20,70000"), 0);
        // The negative Need_Diamond value stays -20 after the casts.
        Assert.Equal((3, -20, 70000), ((int)gun.m_lv, (int)gun.m_needDiamond, gun.m_rewardCoin));
    }
}
