/*
 * Carries one in-room player's slot data and packs lists of these into bytes for Photon.
 * RegisterType binds List<EntryPlayerSync> to custom type code 2, so a whole list travels as one
 * value. Serialize writes a count and then each entry's fields in a fixed order, and Deserialize
 * must read them back in exactly that order. Only name, team, position and the four status flags
 * have setters; the other data is fixed at construction.
 */
using ExitGames.Client.Photon;
using System;
using System.Collections.Generic;
using System.Text;

namespace Ralvizo
{
  /// <summary>
  /// 部屋入場中のプレイヤーの情報
  /// </summary>
  public class EntryPlayerSync
  {
    public int UserId { get; private set; }

    public string UserName { get; private set; }

    public int UnitMstId { get; private set; }

    public long UserUnitDataId { get; private set; }

    public int UnitLevel { get; private set; }

    public int UnitLevelMax { get; private set; }

    public int Rarity { get; private set; }

    public int MaxRarity { get; private set; }

    public int Element { get; private set; }

    public int AreaNum { get; private set; }

    public int TeamId { get; private set; }
    
    public int Position { get; private set; }

    public bool EntryReady { get; private set; }

    public bool TeamSelectReady { get; private set; }

    public bool IsCpu { get; private set; }

    public bool CpuOn { get; private set; }

    public short UserRole { get; private set; }

    public short DeckNo { get; private set; }

    /// <summary>
    /// Stores every argument as given, with no validation.
    /// </summary>
    public EntryPlayerSync(int userId, string userName, int unitMstId, long userUnitDataId, int unitLevel, int unitLevelMax, int rarity, int maxRarity, int element, int areaNum, int teamId, int position, bool entryReady, bool teamSelectReady, bool isCpu, bool cpuOn, short userRole, short DeckNo)
    {
      this.UserId = userId;
      this.UserName = userName;
      this.UnitMstId = unitMstId;
      this.UserUnitDataId = userUnitDataId;
      this.UnitLevel = unitLevel;
      this.UnitLevelMax = unitLevelMax;
      this.Rarity = rarity;
      this.MaxRarity = maxRarity;
      this.Element = element;
      this.AreaNum = areaNum;
      this.TeamId = teamId;
      this.Position = position;
      this.EntryReady = entryReady;
      this.TeamSelectReady = teamSelectReady;
      this.IsCpu = isCpu;
      this.CpuOn = cpuOn;
      this.UserRole = userRole;
      this.DeckNo = DeckNo;
    }

    public void SetName(string userName)
    {
      this.UserName = userName;
    }

    public void SetTeamId(int teamId)
    {
      this.TeamId = teamId;
    }

    public void SetPosition(int position)
    {
      this.Position = position;
    }

    public void SetEntryReady(bool entryReady)
    {
      this.EntryReady = entryReady;
    }

    public void SetTeamSelectReady(bool teamSelectReady)
    {
      this.TeamSelectReady = teamSelectReady;
    }

    public void SetCpu(bool isCpu)
    {
      this.IsCpu = isCpu;
    }

    public void SetCpuOn(bool cpuOn)
    {
      this.CpuOn = cpuOn;
    }



    /// <summary>
    /// プロトコルに登録
    /// </summary>
    public static void RegisterType()
    {
      // Both clients must register this before such a list is sent or received, and code 2 must
      // not clash with another custom type.
      PhotonPeer.RegisterType(typeof(List<EntryPlayerSync>), (byte)2, Serialize, Deserialize);
    }

    /// <summary>
    /// シリアライズ (送信) 
    /// </summary>
    public static byte[] Serialize(object customobject)
    {
      var list = (List<EntryPlayerSync>)customobject;
            
      int length = 0;
            
      // messageCount
      length += 4;

      // message
      foreach (var item in list)
      {
        // UserName is measured as UTF-8 here, so a null name throws ArgumentNullException.
        var nameLength = Encoding.UTF8.GetBytes(item.UserName).Length;

        // userId, unitMstId, userUnitDataId, userUnitDataId, unitLevel, unitLevelMax, rarity, maxRarity, element
        // areaNum, teamId, position, entryReady, teamSelectReady, isCpu, cmpOn, userRole, DeckNo
        // userName, strLength, 
        int oneLength = 56 + nameLength + 12;

        // Each entry reserves 68 bytes plus its UTF-8 name length. The writes below take 60 bytes
        // of fields (twelve ints, six shorts), then a 4-byte name length and the serialized name.
        length += oneLength;
      }

      int index = 0;
      byte[] bytes = new byte[length];

      // messageCount
      Protocol.Serialize(list.Count, bytes, ref index);

      // message
      foreach (var item in list)
      {
        Protocol.Serialize(item.UserId, bytes, ref index);
        Protocol.Serialize(item.UnitMstId, bytes, ref index);
        // The 64-bit id is sent as two ints; the cast to int keeps the low 32 bits.
        int unitIdTop    = (int)(item.UserUnitDataId >> 32);
        int unitIdBottom = (int)item.UserUnitDataId;
        Protocol.Serialize(unitIdTop,    bytes, ref index);
        Protocol.Serialize(unitIdBottom, bytes, ref index);
        Protocol.Serialize(item.UnitLevel, bytes, ref index);
        Protocol.Serialize(item.UnitLevelMax, bytes, ref index);
        Protocol.Serialize(item.Rarity, bytes, ref index);
        Protocol.Serialize(item.MaxRarity, bytes, ref index);
        Protocol.Serialize(item.Element, bytes, ref index);
        Protocol.Serialize(item.AreaNum, bytes, ref index);
        Protocol.Serialize(item.TeamId, bytes, ref index);
        Protocol.Serialize(item.Position, bytes, ref index);
        Protocol.Serialize((item.EntryReady ? (short) 1 : (short) 0), bytes, ref index);
        Protocol.Serialize((item.TeamSelectReady ? (short) 1 : (short) 0), bytes, ref index);
        Protocol.Serialize((item.IsCpu ? (short) 1 : (short) 0), bytes, ref index);
        Protocol.Serialize((item.CpuOn ? (short) 1 : (short) 0), bytes, ref index);
        Protocol.Serialize(item.UserRole, bytes, ref index);
        Protocol.Serialize(item.DeckNo, bytes, ref index);

        // string
        byte[] nameBytes = Protocol.Serialize(item.UserName);
        // The name's byte count is written ahead of its bytes, so Deserialize knows how much to
        // copy.
        Protocol.Serialize(nameBytes.Length, bytes, ref index);
        Array.Copy(nameBytes, 0, bytes, index, nameBytes.Length);
        index += nameBytes.Length;
      }

      return bytes;
    }

    /// <summary>
    /// デシリアライズ (受信)
    /// </summary>
    public static object Deserialize(byte[] bytes)
    {
      var list = new List<EntryPlayerSync>();

      int messageCount;
      int userId;
      int unitMstId;
      int unitIdTop;
      int unitIdBottom;
      long userUnitDataId;
      int unitLevel;
      int unitLevelMax;
      int rarity;
      int maxRarity;
      int element;
      int areaNum;
      int teamId;
      int position;
      short entryReady;
      short teamSelectReady;
      short isCpu;
      short cpuOn;
      short userRole;
      short DeckNo;

      int index = 0;

      // messageCount
      Protocol.Deserialize(out messageCount, bytes, ref index);
      // The count is bounded by the bytes left, so a corrupt count fails early instead of driving
      // a huge loop.
      if (messageCount < 0 || messageCount > bytes.Length - index)
      {
        throw new ArgumentException("invalid message count");
      }

      // message
      for (int i = 0; i < messageCount; i++)
      {
        Protocol.Deserialize(out userId, bytes, ref index);
        Protocol.Deserialize(out unitMstId, bytes, ref index);
        Protocol.Deserialize(out unitIdTop, bytes, ref index);
        Protocol.Deserialize(out unitIdBottom, bytes, ref index);
        // The mask stops the low half's sign bit from spreading into the high half. For id
        // 0x180000000, top is 1 and bottom is -2147483648; without the mask the OR gives
        // -2147483648, with it 0x180000000.
        userUnitDataId = ((long)unitIdTop) << 32 | ((long)unitIdBottom & 0xFFFFFFFFL);
        Protocol.Deserialize(out unitLevel, bytes, ref index);
        Protocol.Deserialize(out unitLevelMax, bytes, ref index);
        Protocol.Deserialize(out rarity, bytes, ref index);
        Protocol.Deserialize(out maxRarity, bytes, ref index);
        Protocol.Deserialize(out element, bytes, ref index);
        Protocol.Deserialize(out areaNum, bytes, ref index);
        Protocol.Deserialize(out teamId, bytes, ref index);
        Protocol.Deserialize(out position, bytes, ref index);
        Protocol.Deserialize(out entryReady, bytes, ref index);
        Protocol.Deserialize(out teamSelectReady, bytes, ref index);
        Protocol.Deserialize(out isCpu, bytes, ref index);
        Protocol.Deserialize(out cpuOn, bytes, ref index);
        Protocol.Deserialize(out userRole, bytes, ref index);
        Protocol.Deserialize(out DeckNo, bytes, ref index);

        // string
        int length;
        Protocol.Deserialize(out length, bytes, ref index);
        // The name length is checked against the remaining bytes, so a truncated buffer throws
        // ArgumentException rather than reading past the end.
        if (length < 0 || length > bytes.Length - index)
        {
          throw new ArgumentException("invalid name length");
        }
        var strBuff = new byte[length];
        Array.Copy(bytes, index, strBuff, 0, length);
        var userName = (string)Protocol.Deserialize(strBuff);
        index += strBuff.Length;

        // settle
        var message = new EntryPlayerSync(
          userId,
          userName,
          unitMstId,
          userUnitDataId,
          unitLevel,
          unitLevelMax,
          rarity,
          maxRarity,
          element,
          areaNum,
          teamId,
          position,
          entryReady == 1 ? true : false,
          teamSelectReady == 1 ? true : false,
          isCpu == 1 ? true : false,
          cpuOn == 1 ? true : false,
          userRole,
          DeckNo
        );

        // A flag reads as true only when its short equals 1; any other value becomes false.
        list.Add(message);
      }

      return list;
    }
  }
}
