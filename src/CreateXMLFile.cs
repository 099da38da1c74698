/*
 * Builds the two default save documents in memory with XmlDocument and writes each to a path taken
 * from SaveDataFileName. CreateGameDataXml writes a PlayerData root with sections of unlock flags,
 * starting stats, NPC states and counters. CreateCollectionDataXML writes a CollectionData root
 * with one section per collection category, each holding numbered entries that carry an Unlock and
 * a Confirm flag. Both add every leaf through CreateXmlElement and store all values as text,
 * either "True"/"False" or "0". Each call rebuilds its document from scratch and overwrites the
 * target file.
 */
using UnityEngine;
using System.Xml.Serialization;
using System.Xml;

public class CreateXMLFile : MonoBehaviour
{
    /// <summary>
    /// Entry counts for the collection categories. CreateCollectionDataXML writes exactly this many
    /// indexed elements per category, numbered from 0; WeaponCount 43, for example, gives
    /// WeaponIndex_0 through WeaponIndex_42.
    /// </summary>
    private const int WeaponCount = 43;
    private const int UpwardCount = 8;
    private const int DashCount = 13;
    private const int ShieldCount = 14;
    private const int FrameCount = 6;
    private const int SkillCount = 12;
    private const int ItemCount = 51;
    private const int StatusCount = 3;
    private const int NPCCount = 2;
    private const int MonsterCount = 45;
    private const int BossCount = 7;
    private const int RecordCount = 30;

    /// <summary>
    /// The whole document is built in memory and saved only at the end, so an exception part way
    /// through leaves the existing file untouched.
    /// </summary>
    public void CreateGameDataXml()
    {
        Debug.Log("파일 생성");

        // This is passed into every CreateXmlElement call but replaced inside it, so it stays null
        // here and carries nothing between calls.
        XmlElement xmlElement = null;

        XmlDocument xmlDoc = new XmlDocument();

        // The declaration is appended before the root element because XmlDocument requires it to
        // be the first node; utf-8 and standalone "yes" go into the file header.
        xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8","yes"));

        // A single PlayerData root; every section below is appended under it, since an XmlDocument
        // accepts only one root element.
        XmlNode _XmlNode_Accepted = xmlDoc.CreateNode(XmlNodeType.Element,"PlayerData", string.Empty);
        xmlDoc.AppendChild(_XmlNode_Accepted);

        // The Unlock section groups four subsections: Frame, Skill, Equipment and Status.
        // _XmlNode_SubClass is reassigned for each one before its flags are added.
        XmlNode Unlock = xmlDoc.CreateNode(XmlNodeType.Element, "Unlock", string.Empty);
        _XmlNode_Accepted.AppendChild(Unlock);
        XmlNode _XmlNode_SubClass = xmlDoc.CreateNode(XmlNodeType.Element, "Frame", string.Empty);
        Unlock.AppendChild(_XmlNode_SubClass);
        // Only the first frame starts unlocked, matching FrameIndex_0 in the collection file.
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Frame_0", "True");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Frame_1", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Frame_2", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Frame_3", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Frame_4", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Frame_5", "False");
        _XmlNode_SubClass = xmlDoc.CreateNode(XmlNodeType.Element, "Skill", string.Empty);
        Unlock.AppendChild(_XmlNode_SubClass);
        // All twelve skills, Skill_0 to Skill_11, start locked.
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Skill_0", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Skill_1", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Skill_2", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Skill_3", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Skill_4", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Skill_5", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Skill_6", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Skill_7", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Skill_8", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Skill_9", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Skill_10", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Skill_11", "False");
        _XmlNode_SubClass = xmlDoc.CreateNode(XmlNodeType.Element, "Equipment", string.Empty);
        Unlock.AppendChild(_XmlNode_SubClass);
        // Equipment flags are stored as the strings "True" and "False", so a reader has to parse
        // text rather than read a typed value.
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Rifle", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Shutgun", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Sniper", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Dash", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Shield", "False");
        _XmlNode_SubClass = xmlDoc.CreateNode(XmlNodeType.Element, "Status", string.Empty);
        Unlock.AppendChild(_XmlNode_SubClass);
        // The Status flags reuse the names Damage, Movement and Resistance, which appear again
        // under StartSetting with numeric values, so they must be told apart by parent.
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Damage", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Movement", "False");
        CreateXmlElement(xmlDoc, _XmlNode_SubClass, xmlElement, "Resistance", "False");

        // From here Unlock is reused as the current-section variable, so StartSetting, NPCAIScript
        // and Count are each appended directly under PlayerData, not under the Unlock section.
        Unlock = xmlDoc.CreateNode(XmlNodeType.Element, "StartSetting", string.Empty);
        _XmlNode_Accepted.AppendChild(Unlock);
        // Starting values are written as the text "0".
        CreateXmlElement(xmlDoc, Unlock, xmlElement, "Damage", "0");
        CreateXmlElement(xmlDoc, Unlock, xmlElement, "Movement", "0");
        CreateXmlElement(xmlDoc, Unlock, xmlElement, "Resistance", "0");
        CreateXmlElement(xmlDoc, Unlock, xmlElement, "DeathCount", "0");
        CreateXmlElement(xmlDoc, Unlock, xmlElement, "Money", "0");

        Unlock = xmlDoc.CreateNode(XmlNodeType.Element, "NPCAIScript", string.Empty);
        _XmlNode_Accepted.AppendChild(Unlock);
        // This section mixes numeric text ("0") with boolean text ("False"), so each entry needs
        // its own parse.
        CreateXmlElement(xmlDoc, Unlock, xmlElement, "FacilityManagementAI", "0");
        CreateXmlElement(xmlDoc, Unlock, xmlElement, "ShopAI", "0");
        CreateXmlElement(xmlDoc, Unlock, xmlElement, "StageResearcher", "False");
        CreateXmlElement(xmlDoc, Unlock, xmlElement, "BossResearcher", "False");
        Unlock = xmlDoc.CreateNode(XmlNodeType.Element, "Count", string.Empty);
        _XmlNode_Accepted.AppendChild(Unlock);
        // DeathCount also exists under StartSetting; a reader must select it by its parent path to
        // get the right one.
        CreateXmlElement(xmlDoc, Unlock, xmlElement, "DeathCount", "0");
        CreateXmlElement(xmlDoc, Unlock, xmlElement, "SinBossKillCount", "0");
        CreateXmlElement(xmlDoc, Unlock, xmlElement, "Intro", "0");

        // Saving overwrites any file already at FilePath.
        xmlDoc.Save(SaveDataFileName.FilePath);
    }
    /// <summary>
    /// Every category follows the same shape: a category element, then one indexed element per
    /// entry, each holding an Unlock and a Confirm child.
    /// </summary>
    public void CreateCollectionDataXML()
    {
        XmlElement xmlElement = null;

        XmlDocument xmlDoc = new XmlDocument();

        xmlDoc.AppendChild(xmlDoc.CreateXmlDeclaration("1.0", "utf-8", "yes"));

        XmlNode _XmlNode_Accepted = xmlDoc.CreateNode(XmlNodeType.Element, "CollectionData", string.Empty);
        xmlDoc.AppendChild(_XmlNode_Accepted);

        // weapon is reused as the current-category variable for every category below, not only for
        // weapons.
        XmlNode weapon = xmlDoc.CreateNode(XmlNodeType.Element, "Weapon", string.Empty);
        _XmlNode_Accepted.AppendChild(weapon);
        for (int i = 0; i < WeaponCount; i++)
        {
            XmlNode indexing = xmlDoc.CreateNode(XmlNodeType.Element, $"WeaponIndex_{i}", string.Empty);
            weapon.AppendChild(indexing);
            // Only WeaponIndex_0 starts unlocked; every Confirm flag starts False.
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Unlock", i == 0 ? "True" : "False");
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Confirm", "False");
        }
        weapon = xmlDoc.CreateNode(XmlNodeType.Element, "Upward", string.Empty);
        _XmlNode_Accepted.AppendChild(weapon);
        for (int i = 0; i < UpwardCount; i++)
        {
            XmlNode indexing = xmlDoc.CreateNode(XmlNodeType.Element, $"UpwardIndex_{i}", string.Empty);
            weapon.AppendChild(indexing);
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Unlock", "False");
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Confirm", "False");
        }
        weapon = xmlDoc.CreateNode(XmlNodeType.Element, "Dash", string.Empty);
        _XmlNode_Accepted.AppendChild(weapon);
        for (int i = 0; i < DashCount; i++)
        {
            XmlNode indexing = xmlDoc.CreateNode(XmlNodeType.Element, $"DashIndex_{i}", string.Empty);
            weapon.AppendChild(indexing);
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Unlock", "False");
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Confirm", "False");
        }
        weapon = xmlDoc.CreateNode(XmlNodeType.Element, "Shield", string.Empty);
        _XmlNode_Accepted.AppendChild(weapon);
        for (int i = 0; i < ShieldCount; i++)
        {
            XmlNode indexing = xmlDoc.CreateNode(XmlNodeType.Element, $"ShieldIndex_{i}", string.Empty);
            weapon.AppendChild(indexing);
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Unlock", "False");
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Confirm", "False");
        }
        weapon = xmlDoc.CreateNode(XmlNodeType.Element, "Frame", string.Empty);
        _XmlNode_Accepted.AppendChild(weapon);
        for (int i = 0; i < FrameCount; i++)
        {
            XmlNode indexing = xmlDoc.CreateNode(XmlNodeType.Element, $"FrameIndex_{i}", string.Empty);
            weapon.AppendChild(indexing);
            // FrameIndex_0 starts unlocked, matching Frame_0 being True in the game data file.
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Unlock", i == 0 ? "True" : "False");
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Confirm", "False");
        }
        weapon = xmlDoc.CreateNode(XmlNodeType.Element, "Skill", string.Empty);
        _XmlNode_Accepted.AppendChild(weapon);
        for (int i = 0; i < SkillCount; i++)
        {
            XmlNode indexing = xmlDoc.CreateNode(XmlNodeType.Element, $"SkillIndex_{i}", string.Empty);
            weapon.AppendChild(indexing);
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Unlock", "False");
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Confirm", "False");
        }
        weapon = xmlDoc.CreateNode(XmlNodeType.Element, "Item", string.Empty);
        _XmlNode_Accepted.AppendChild(weapon);
        // Item is the largest category, 51 entries, ItemIndex_0 to ItemIndex_50.
        for (int i = 0; i < ItemCount; i++)
        {
            XmlNode indexing = xmlDoc.CreateNode(XmlNodeType.Element, $"ItemIndex_{i}", string.Empty);
            weapon.AppendChild(indexing);
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Unlock", "False");
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Confirm", "False");
        }
        weapon = xmlDoc.CreateNode(XmlNodeType.Element, "Status", string.Empty);
        _XmlNode_Accepted.AppendChild(weapon);
        for (int i = 0; i < StatusCount; i++)
        {
            XmlNode indexing = xmlDoc.CreateNode(XmlNodeType.Element, $"StatusIndex_{i}", string.Empty);
            weapon.AppendChild(indexing);
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Unlock", "False");
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Confirm", "False");
        }
        weapon = xmlDoc.CreateNode(XmlNodeType.Element, "NPC", string.Empty);
        _XmlNode_Accepted.AppendChild(weapon);
        for (int i = 0; i < NPCCount; i++)
        {
            XmlNode indexing = xmlDoc.CreateNode(XmlNodeType.Element, $"NPCIndex_{i}", string.Empty);
            weapon.AppendChild(indexing);
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Unlock", "False");
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Confirm", "False");
        }
        weapon = xmlDoc.CreateNode(XmlNodeType.Element, "Monster", string.Empty);
        _XmlNode_Accepted.AppendChild(weapon);
        for (int i = 0; i < MonsterCount; i++)
        {
            XmlNode indexing = xmlDoc.CreateNode(XmlNodeType.Element, $"MonsterIndex_{i}", string.Empty);
            weapon.AppendChild(indexing);
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Unlock", "False");
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Confirm", "False");
        }
        weapon = xmlDoc.CreateNode(XmlNodeType.Element, "Boss", string.Empty);
        _XmlNode_Accepted.AppendChild(weapon);
        for (int i = 0; i < BossCount; i++)
        {
            XmlNode indexing = xmlDoc.CreateNode(XmlNodeType.Element, $"BossIndex_{i}", string.Empty);
            weapon.AppendChild(indexing);
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Unlock", "False");
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Confirm", "False");
        }
        weapon = xmlDoc.CreateNode(XmlNodeType.Element, "Record", string.Empty);
        _XmlNode_Accepted.AppendChild(weapon);
        for (int i = 0; i < RecordCount; i++)
        {
            XmlNode indexing = xmlDoc.CreateNode(XmlNodeType.Element, $"RecordIndex_{i}", string.Empty);
            weapon.AppendChild(indexing);
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Unlock", "False");
            CreateXmlElement(xmlDoc, indexing, xmlElement, "Confirm", "False");
        }

        // Saving overwrites any file already at CollectionFilePath.
        xmlDoc.Save(SaveDataFileName.CollectionFilePath);
    }

    /// <summary>
    /// _info is overwritten with a new element before use, so the argument passed in is ignored.
    /// The default text "NULL" applies only when no text is given, and every call in this class
    /// passes one.
    /// </summary>
    private void CreateXmlElement(XmlDocument _xmlDoc, XmlNode _xmlNode, XmlElement _info, string _elementName, string _innerText = "NULL")
    {
        _info = _xmlDoc.CreateElement(_elementName);
        _info.InnerText = _innerText;
        _xmlNode.AppendChild(_info);
    }

}
