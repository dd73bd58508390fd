/*
 * Reads the game's configuration XML into lists of data objects, and writes XML back to the
 * device's persistent data folder. Each parameterless List loader pairs a fixed file name with
 * LoadXmlFile and hands the resulting XmlDocument to a matching Load...Xml parser. LoadXmlFile
 * prefers a .xml file in Application.persistentDataPath and otherwise reads the bundled TextAsset
 * under Resources/fileDirectory. Each parser selects one fixed root element, walks its child
 * elements in document order and turns their attributes into fields, mostly with int.Parse, so a
 * missing or malformed required attribute throws out of the loader. Save writes into the same
 * persistent folder that LoadXmlFile checks first, so a file saved under a name plus .xml is
 * picked over the bundled copy of that name.
 */
using System;
using UnityEngine;
using System.Xml;
using System.IO;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// All members are static, so the class keeps no per-instance state. The only shared state is
/// fileDirectory, the Resources subfolder that every fallback load reads from; changing it
/// redirects all bundled loads.
/// </summary>
public class XmlUtil
{
	//加载xml文件
	public static String fileDirectory = "data/";
    /// <summary>
    /// 加载配置表
    /// </summary>
    public static XmlDocument LoadXmlFile(String fileName)
    {
        // 先去加载沙盒区的,如果沙盒区没有有再加载本地resource中的
        if (File.Exists(Application.persistentDataPath + "/" + fileName + ".xml"))
        {
            // The path is persistentDataPath/fileName.xml, so fileName "cannons" reads
            // persistentDataPath/cannons.xml. This copy wins over the bundled one whenever it
            // exists.
            FileInfo fileInfo = new FileInfo(Application.persistentDataPath + "/" + fileName + ".xml");
            XmlDocument xmlDoc = new XmlDocument();
            // The reader is closed whether Load succeeds or throws.
            using (StreamReader reader = fileInfo.OpenText())
            {
                xmlDoc.Load(reader);
            }
            return xmlDoc;
        }
        else
        {
            // Resources.Load takes a path relative to a Resources folder with no extension, so
            // "cannons" loads Resources/data/cannons. If no such asset exists the result is null
            // and asset.bytes throws NullReferenceException, which LoadSpecialWaveList catches to
            // fall back to its default file.
            TextAsset asset = Resources.Load(fileDirectory + fileName, typeof(TextAsset)) as TextAsset;
            XmlDocument xmlDoc = new XmlDocument();
            // The XML is parsed from the asset's raw bytes, so XmlDocument detects the encoding
            // from the byte order mark or the XML declaration.
            MemoryStream mem = new MemoryStream(asset.bytes);
            xmlDoc.Load(mem);
            mem.Close();
            return xmlDoc;
        }
    }

    // 从persistent下加载xml数据
    // 开发模式下, 在 Application/Data/
    // 设备模式下, 在 files/
    public static XmlDocument LoadPersistentXmlFile(String filename)
    {
        // Unlike LoadXmlFile, filename is used exactly as given, with no .xml appended, and there
        // is no Resources fallback.
        String path = Application.persistentDataPath + "/" + filename;
        StreamReader reader = null;
        FileInfo fileInfo = new FileInfo(path);
        if (fileInfo.Exists == true)
        {
            reader = fileInfo.OpenText();

        }
        else
        {
            // A missing file returns null rather than throwing, so callers must null-check the
            // result.
            return null;
        }

        XmlDocument xmlDoc = new XmlDocument();
        // The using block disposes the reader after Load, also when Load throws on malformed XML.
        using (reader)
        {
            xmlDoc.Load(reader);
        }
        // Logs the count of top-level nodes, for example 2 for an XML declaration plus one root
        // element.
        Debug.Log(xmlDoc.ChildNodes.Count);
        return xmlDoc;
    }

    /// <summary>
    /// 加载关卡文件
    /// </summary>
    /// <param name="name">关卡名称</param>
    /// <returns>关卡对象</returns>
    public static Stage LoadStageFile(String name)
    {
        // Expects a file whose root element is <stage>. For a file rooted at <stages>, call
        // LoadStagesXml on the loaded document instead.
        return LoadStageXml(LoadXmlFile(name));
    }

    /// <summary>
    /// 加载关卡配置文件
    /// </summary>
    public static List<Stage> LoadStagesXml(XmlDocument doc)
    {
        List<Stage> list = new List<Stage>();
        // The root must be <stages>, otherwise node is null and ChildNodes throws. Each child is
        // cast to XmlElement and parsed in turn, so the list order matches the file.
        XmlNode node = doc.SelectSingleNode("stages");
        XmlNodeList nodelist = node.ChildNodes;
        foreach (XmlNode sNode in nodelist)
        {
            list.Add(ParseStageXmlElement((XmlElement)sNode));
        }

        return list;
    }
    /// <summary>
    /// 加载关卡配置文件
    /// </summary>
    public static StageConfig LoadStageConfig(string filename)
    {
        XmlDocument doc = XmlUtil.LoadXmlFile(filename);
        StageConfig sc = new StageConfig();
        XmlNode scNode = doc.SelectSingleNode("stage-configs");
        // Every child overwrites the same fields, so with several children the last one's values
        // win; with no children, sc keeps its constructor defaults. c1 to c3 fill slots 0 to 2 of
        // StarConditionScores.
        foreach (XmlElement xe in scNode)
        {
            sc.StarConditionScores[0] = int.Parse(xe.GetAttribute("c1"));
            sc.StarConditionScores[1] = int.Parse(xe.GetAttribute("c2"));
            sc.StarConditionScores[2] = int.Parse(xe.GetAttribute("c3"));
            sc.TimeLimit = int.Parse(xe.GetAttribute("limit"));
            sc.ScoreDist = int.Parse(xe.GetAttribute("score"));
        }
        return sc;
    }


    /// <summary>
    /// 读取Xml 文件为stage
    /// </summary>
    public static Stage LoadStageXml(XmlDocument doc)
    {
        // Called on the document, SelectSingleNode matches only a root element named stage. Any
        // other root gives null, and ParseStageXmlElement then fails on its first GetAttribute
        // call.
        XmlNode stageNode = doc.SelectSingleNode("stage");
        return ParseStageXmlElement((XmlElement)stageNode);
    }

    /// <summary>
    /// Each parameterless loader binds one file name to its parser. The file name and the root
    /// element sometimes differ: "items" has root &lt;item-list&gt; and "goods" has root
    /// &lt;goods-list&gt;.
    /// </summary>
    public static List<Cannon> LoadCannonList()
    {
        return LoadCannonXml(LoadXmlFile("cannons"));
    }
    public static List<Item> LoadItemList()
    {
        return LoadItemXml(LoadXmlFile("items"));
    }
    public static List<Goods> LoadGoodsList()
    {
        return LoadGoodsXml(LoadXmlFile("goods"));
    }

    public static List<Turntable> LoadTurntableList()
    {
        return LoadTurntableXml(LoadXmlFile("turntable"));
    }

    public static List<TurntableProp> LoadTurntablePropList()
    {
        return LoadTurntablePropXml(LoadXmlFile("turntableprop"));
    }

    public static List<Star> LoadStarList() {
        return LoadStarXml(LoadXmlFile("star"));
    }

    public static List<WeekTasks> LoadWeekTasksList() {
        return LoadWeekTasksXml(LoadXmlFile("weektasks"));
    }

    public static List<NewbeeGift> LoadNewbeeGiftList() {
        return LoadNewbeeGiftXml(LoadXmlFile("newbeegift"));
    }

    public static List<DailyLogin> LoadDailyLoginList() {
        return LoadDailyLoginXml(LoadXmlFile("dailylogin"));
    }


    /// <summary>
    /// 特殊关卡列表
    /// </summary>
    public static List<SpecialWave> LoadSpecialWaveList(int stage = 16)
    {
		List<SpecialWave> s = new List<SpecialWave>();
		// Tries special-waves-{stage} first, so stage 3 reads special-waves-3. Any exception from
		// loading or parsing, including a missing asset, falls back to special-waves-16. An
		// exception from the fallback load is not caught and reaches the caller.
		try
		{
			s = LoadSpecialWaveXml(LoadXmlFile("special-waves-" + stage.ToString()));
		}
		catch
		{
			s = LoadSpecialWaveXml(LoadXmlFile("special-waves-16"));
		}
        return s;
    }
    public static List<Task> LoadTaskList()
    {
        return LoadTaskXml(LoadXmlFile("task"));
    }
	public static List<DailyReward> LoadDailyRewardList()
	{
		return LoadDailyRewardXml(LoadXmlFile("dailyreward"));
	}
    public static List<Level> LoadLevelList()
    {
        return LoadLevelXml(LoadXmlFile("level"));
    }
    public static List<SkillInfo> LoadSkillInfoList()
    {
        return LoadSkillInfoXml(LoadXmlFile("skill_info"));
    }
    public static List<Notice> LoadNoticeList()
    {
        return LoadNoticeXml(LoadXmlFile("notice"));
    }
    public static List<Error> LoadErrorList()
    {
        return LoadErrorxml(LoadXmlFile("error"));
    }
    public static List<ItemGift> LoadItemGiftList()
    {
        return LoadItemGiftXml(LoadXmlFile("item-gift"));
    }
    public static List<Chapter> LoadChapterList()
    {
        return LoadChapterXml(LoadXmlFile("chapter"));
    }
    public static List<GoldStage> LoadGoldStageList()
    {
        return LoadGoldStageXml(LoadXmlFile("gold_stage"));
    }
    /// <summary>
    /// Maps stage id to stage type from stage_type_config, whose root is also named &lt;stages&gt;.
    /// </summary>
    public static Map<int, int> LoadStageTypeMap()
    {
        return LoadStageTypeConfigXml(LoadXmlFile("stage_type_config"));
    }
    #region 加载炮台
    /// <summary>
    /// 获取所有炮台
    /// </summary>
    public static List<Cannon> LoadCannonXml(XmlDocument doc)
    {
        List<Cannon> cannons = new List<Cannon>();
        // The root is <cannons>. Every child must be an element carrying id, gold, diamond,
        // max-level, order and is-show, since int.Parse and bool.Parse throw on missing values.
        XmlNode cannonsNode = doc.SelectSingleNode("cannons");
        foreach (XmlElement node in cannonsNode)
        {
            Cannon cannon = new Cannon();
            cannon.Id = int.Parse(node.GetAttribute("id"));
            cannon.Name = node.GetAttribute("name");
            cannon.Description = node.GetAttribute("description");
            cannon.Gold = int.Parse(node.GetAttribute("gold"));
            cannon.Diamond = int.Parse(node.GetAttribute("diamond"));
            cannon.MaxLevel = int.Parse(node.GetAttribute("max-level"));
            cannon.Img = node.GetAttribute("img");
            cannon.Order = int.Parse(node.GetAttribute("order"));
            // bool.Parse accepts "true" or "false" in any letter case; "1" or "0" throws
            // FormatException.
            cannon.IsShow = bool.Parse(node.GetAttribute("is-show"));
            //获取炮台等级属性
            if (node.SelectSingleNode("cannon-levels") != null)
            {
                foreach (XmlElement cannonLevelNode in node.SelectSingleNode("cannon-levels"))
                {
                    CannonLevel cannonLevel = new CannonLevel();
                    cannonLevel.CannonId = cannon.Id;
                    cannonLevel.Level = int.Parse(cannonLevelNode.GetAttribute("level"));
                    cannonLevel.Gold = int.Parse(cannonLevelNode.GetAttribute("gold"));
                    cannonLevel.Factor = int.Parse(cannonLevelNode.GetAttribute("factor"));
                    // SelectNodes picks only children named skill-power, so other child elements
                    // under a level are ignored. Each match adds skill id → value to that level's
                    // skill table.
                    foreach (XmlElement skillPowerNode in cannonLevelNode.SelectNodes("skill-power"))
                    {
                        int skillId = int.Parse(skillPowerNode.GetAttribute("id"));
                        // InvariantCulture keeps "0.5" parsing as one half on devices whose locale
                        // uses a comma as the decimal separator.
                        float skillValue = float.Parse(skillPowerNode.GetAttribute("value"), CultureInfo.InvariantCulture);
                        cannonLevel.GetSkillValueDic().Add(skillId, skillValue);
                    }
                    // Levels are keyed by their level attribute, not by their position in the
                    // file.
                    cannon.GetCannonLevels().Add(cannonLevel.Level, cannonLevel);
                }
            }

            cannons.Add(cannon);
        }
        return cannons;
    }
    #endregion
    #region 加载Stage
    /**
     * 解析xml元素为stage
     * 
     * @param stageNode
     * @return
     */
    private static Stage ParseStageXmlElement(XmlElement stageElement)
    {
        // Builds one Stage from a <stage> element in this order: id, then each optional child
        // list, then waves, victory conditions and star values. The element, wave and condition
        // lists are gathered locally and attached at the end.
        Stage stage = new Stage();
        stage.SetId(stageElement.GetAttribute("id"));

        // 冰石颜色取值
        List<String> elements = new List<String>();
        // <elements> is required: if it is missing, foreach runs over null and throws. Its count
        // is read later as the divisor for the default OutSameProb, so this list has to be filled
        // before the waves are parsed.
        foreach (XmlElement node in stageElement.SelectSingleNode("elements"))
        {
            elements.Add(node.GetAttribute("element-id"));
        }

        if (stageElement.SelectSingleNode("free-skills") != null)
        {
            foreach (XmlElement node in stageElement.SelectSingleNode("free-skills"))
            {
                String id = node.GetAttribute("skill-id");
                // Blank skill-id entries are skipped here. Under consume-skills below, every entry
                // must parse as an integer.
                if (id != null && !id.Equals(string.Empty))
                {
                    stage.GetFreeSkillList().Add(int.Parse(node.GetAttribute("skill-id")));
                }
            }
        }

        if (stageElement.SelectSingleNode("consume-skills") != null)
        {
            foreach (XmlElement node in stageElement.SelectSingleNode("consume-skills"))
            {
                stage.GetConsumeSkillList().Add(int.Parse(node.GetAttribute("skill-id")));
            }
        }

        if (stageElement.SelectSingleNode("description") != null)
        {
            // Every description child is visited and each one overwrites Description, so the last
            // one wins.
            foreach (XmlElement node in stageElement.SelectNodes("description"))
            {
                stage.Description = node.GetAttribute("value");
            }
        }

        if (stageElement.SelectSingleNode("goods_list") != null)
        {
            foreach (XmlElement node in stageElement.SelectSingleNode("goods_list"))
            {
                StageGoods sg = new StageGoods();
                sg.Id = int.Parse(node.GetAttribute("goods-id"));
                sg.Amount = int.Parse(node.GetAttribute("goods-amount"));
                stage.GetGoodsList().Add(sg);
            }
        }

        if (stageElement.SelectSingleNode("rewarditems") != null)
        {
            foreach (XmlElement node in stageElement.SelectSingleNode("rewarditems"))
            {
                StageItem item = new StageItem();
                item.Id = int.Parse(node.GetAttribute("rewarditem-id"));
                item.Amount = int.Parse(node.GetAttribute("rewarditem-amount"));
                stage.GetRewardList().Add(item);
            }
        }

        List<Wave> waves = new List<Wave>();
        if (stageElement.SelectSingleNode("waves") != null)
        {
            foreach (XmlElement waveNode in stageElement.SelectSingleNode("waves"))
            {
                Wave wave = new Wave();
                wave.Id = int.Parse(waveNode.GetAttribute("id"));
                // Speed and add-time use InvariantCulture, so the decimal point does not depend on
                // the device locale.
                wave.Speed = float.Parse(waveNode.GetAttribute("speed"), CultureInfo.InvariantCulture);
                wave.ElementNum = int.Parse(waveNode.GetAttribute("element-num"));
                // add-time is optional: if it is missing or not a number, the catch sets it to 20.
                try
                {
                    wave.AddTime = float.Parse(waveNode.GetAttribute("add-time"), CultureInfo.InvariantCulture);
                }
                catch
                {
                    wave.AddTime = 20;
                }
                
                string strList = waveNode.GetAttribute("element-list");
                // element-list is split on '|', so "1|3|5" adds "1", "3" and "5" as strings.
                if (strList != null && !string.Empty.Equals(strList))
                {
                    string[] arr = strList.Split('|');
                    foreach (string s in arr)
                        wave.ElementList.Add(s);
                }
     
                
                // appear-times and same-probs are required for every wave. If either child is
                // missing, foreach gets null and throws NullReferenceException.
                foreach (XmlElement waveTimeNode in waveNode.SelectSingleNode("appear-times"))
                {
                    AppearTime at = new AppearTime();
                    at.AppearProb = int.Parse(waveTimeNode.GetAttribute("appear-prob"));
                    at.Time = int.Parse(waveTimeNode.GetAttribute("time"));
                    wave.AddAppearTime(at);
                }

                foreach (XmlElement sameProbNode in waveNode.SelectSingleNode("same-probs"))
                {
                    SameProb sameProb = new SameProb();
                    sameProb.AppearProb = int.Parse(sameProbNode.GetAttribute("appear-prob"));
                    sameProb.Prob = int.Parse(sameProbNode.GetAttribute("prob"));
                    sameProb.ProbReduce = int.Parse(sameProbNode.GetAttribute("prob-reduce"));
                    // Without out-same-prob, the value is 100 shared across the other elements
                    // using integer division. Five elements give 100/4 = 25, four give 100/3 = 33,
                    // and a stage with a single element divides by zero and throws.
                    if (sameProbNode.HasAttribute("out-same-prob"))
                    {
                        sameProb.OutSameProb = int.Parse(sameProbNode.GetAttribute("out-same-prob"));
                    }
                    else
                    {
                        sameProb.OutSameProb = 100 / (elements.Count - 1);
                    }
                    
                    wave.AddSameProb(sameProb);
                }

                if (waveNode.SelectSingleNode("buff-appear-probs") != null)
                {
                    foreach (XmlElement buffAppearProbNode in waveNode.SelectSingleNode("buff-appear-probs"))
                    {
                        BuffAppearProb buffProb = new BuffAppearProb();

                        // These attributes are camelCase (appearProb, startScope, endScope),
                        // unlike the hyphenated names used elsewhere in the stage file.
                        buffProb.AppearProb = int.Parse(buffAppearProbNode.GetAttribute("appearProb"));
                        buffProb.StartScope = int.Parse(buffAppearProbNode.GetAttribute("startScope"));
                        buffProb.EndScope = int.Parse(buffAppearProbNode.GetAttribute("endScope"));

                        wave.AddBuffAppearProb(buffProb);

                    }
                }

                if (waveNode.SelectSingleNode("buff-appear-rules") != null)
                {
                    foreach (XmlElement buffAppearRuleNode in waveNode.SelectSingleNode("buff-appear-rules"))
                    {
                        BuffAppearRule rule = new BuffAppearRule();
                        rule.BuffId = int.Parse(buffAppearRuleNode.GetAttribute("buffid"));
                        rule.Scope = int.Parse(buffAppearRuleNode.GetAttribute("scope"));
                        rule.Count = int.Parse(buffAppearRuleNode.GetAttribute("count"));
                        wave.AddBuffAppearRule(rule);
                    }
                }

                if (waveNode.SelectSingleNode("buffs") != null)
                {
                    foreach (XmlElement buffNode in waveNode.SelectSingleNode("buffs"))
                    {
                        BuffProb buffProb = new BuffProb();
                        buffProb.BuffId = int.Parse(buffNode.GetAttribute("id"));
                        buffProb.Prob = int.Parse(buffNode.GetAttribute("prob"));
                        wave.AddBuffProb(buffProb);
                    }

                }

                // This wave-level free-skills block reads probability ranges into SkillProb
                // objects. The stage-level free-skills list above holds plain skill ids instead.
                if (waveNode.SelectSingleNode("free-skills") != null)
                {
                    foreach (XmlElement skillNode in waveNode.SelectSingleNode("free-skills"))
                    {
                        SkillProb skillProb = new SkillProb();
                        skillProb.AppearProb = int.Parse(skillNode.GetAttribute("appearProb"));
                        skillProb.StartScope = int.Parse(skillNode.GetAttribute("startScope"));
                        skillProb.EndScope = int.Parse(skillNode.GetAttribute("endScope"));
                        wave.AddSkillProb(skillProb);
                    }
                }

                waves.Add(wave);
            }
        }

        List<VictoryCondition> vcs = new List<VictoryCondition>();
        if (stageElement.SelectSingleNode("victory_conditions") != null)
        {
            // All four numeric attributes are required on each condition; description may be
            // absent.
            foreach (XmlElement victoryConditionNode in stageElement.SelectSingleNode("victory_conditions"))
            {
                VictoryCondition vc = new VictoryCondition();
                vc.Id = int.Parse(victoryConditionNode.GetAttribute("id"));
                vc.VictoryConditionId = int.Parse(victoryConditionNode.GetAttribute("victory-condition-id"));
                vc.Value1 = int.Parse(victoryConditionNode.GetAttribute("value1"));
                vc.Value2 = int.Parse(victoryConditionNode.GetAttribute("value2"));

                vc.Description = victoryConditionNode.GetAttribute("description");

                vcs.Add(vc);

            }
        }

        if (stageElement.SelectSingleNode("stars") != null)
        {
            foreach (XmlElement node in stageElement.SelectSingleNode("stars"))
            {
                //star = 1,2,3
                String value = node.GetAttribute("value");
                String star = node.GetAttribute("id");
                // Star thresholds are passed on as raw strings. Ids other than "1", "2" and "3"
                // fall to default and are ignored, and a repeated id calls the same setter again.
                switch (star)
                {
                    case "1":
                        stage.SetStar1Value(value);
                        break;
                    case "2":
                        stage.SetStar2Value(value);
                        break;
                    case "3":
                        stage.SetStar3Value(value);
                        break;
                    default:
                        break;
                }
            }
        }

        // The lists are attached only after all parsing has finished; an exception part way
        // through propagates, so no Stage is returned.
        stage.SetElementList(elements);
        stage.SetWaveList(waves);
        stage.SetVictoryConditionList(vcs);

        return stage;
    }
    #endregion
    #region 加载特殊关卡
    /// <summary>
    /// 特殊关卡列表
    /// </summary>
    public static List<SpecialWave> LoadSpecialWaveXml(XmlDocument doc)
    {
        List<SpecialWave> specialWaveList = new List<SpecialWave>();
        XmlNode specialWavesNode = doc.SelectSingleNode("special-waves");
        // The root is <special-waves>; each child becomes one SpecialWave, in file order.
        foreach (XmlElement node in specialWavesNode)
        {
            SpecialWave specialWave = new SpecialWave();
            
            
            List<String> elementList = new List<String>();
            // element-list is required and split on '|', so "2|4|4" gives three entries. Entries
            // stay strings and duplicates are kept.
            string[] strArr = node.GetAttribute("element-list").Split('|');
            foreach (string str in strArr)
            {
                elementList.Add(str);
            }
            specialWave.ElementList = elementList;

            try
            {
                // free-skill is optional: if it is missing or not a number, the catch sets 0.
                specialWave.FreeSkillId = int.Parse(node.GetAttribute("free-skill"));
            }
            catch
            {
                specialWave.FreeSkillId = 0;
            }

            try
            {
                // condition has the form "A|B", so "5|3" sets ConditionA to 5 and ConditionB to 3.
                // If it is absent, not numeric, or has fewer than two parts, the catch sets 6 and
                // 4, overwriting ConditionA even if it had already parsed.
                string[] strArrCondition = node.GetAttribute("condition").Split('|');
                specialWave.ConditionA = int.Parse(strArrCondition[0]);
                specialWave.ConditionB = int.Parse(strArrCondition[1]);
            }
            catch
            {
                specialWave.ConditionA = 6;
                specialWave.ConditionB = 4;
            }

            specialWave.Id = int.Parse(node.GetAttribute("id"));
            // element-seq, buff-list and fire-element-list are stored unparsed, as strings.
            specialWave.ElementSeq = node.GetAttribute("element-seq");
            specialWave.BuffList = node.GetAttribute("buff-list");
            specialWave.FireElementList = node.GetAttribute("fire-element-list");
            specialWaveList.Add(specialWave);
        }
        return specialWaveList;
    }
    #endregion
    #region 加载道具
    /// <summary>
    /// 获取所有Item
    /// </summary>
    public static List<Item> LoadItemXml(XmlDocument doc)
    {
        List<Item> items = new List<Item>();
        XmlNode itemsNode = doc.SelectSingleNode("item-list");

        // The root is <item-list>. Every numeric attribute, including skill-id, goods-id and
        // cannon-id, is required on every item.
        foreach (XmlElement node in itemsNode)
        {
            Item item = new Item();
            item.Id = int.Parse(node.GetAttribute("id"));
            item.Name = node.GetAttribute("name");
            item.Description = node.GetAttribute("description");

            item.ItemType = int.Parse(node.GetAttribute("item-type"));
            item.SkillId = int.Parse(node.GetAttribute("skill-id"));
            item.PowerValue = float.Parse(node.GetAttribute("power-value"), CultureInfo.InvariantCulture);
            item.GoodsId = int.Parse(node.GetAttribute("goods-id"));
            item.CannonId = int.Parse(node.GetAttribute("cannon-id"));
            item.Img = node.GetAttribute("img");

            items.Add(item);
        }
        return items;
    }
    #endregion
    #region 加载幸运轮盘

    public static List<Turntable> LoadTurntableXml(XmlDocument doc) {
        List<Turntable> tables = new List<Turntable>();
        XmlNode tablesNode = doc.SelectSingleNode("turntables");

        // The root is <turntables>; prob, item-id and amount are required integers on each entry.
        foreach (XmlElement node in tablesNode) {
            Turntable t = new Turntable();
            t.Id = int.Parse(node.GetAttribute("id"));
            t.Desc = node.GetAttribute("desc");
            t.Prob = int.Parse(node.GetAttribute("prob"));
            t.ItemId = int.Parse(node.GetAttribute("item-id"));
            t.Amount = int.Parse(node.GetAttribute("amount"));
            t.Img = node.GetAttribute("img");

            tables.Add(t);
        }
        return tables;
    }
    #endregion

    #region 加载幸运轮盘道具
     public static List<TurntableProp> LoadTurntablePropXml(XmlDocument doc) {
        List<TurntableProp> turntableProps = new List<TurntableProp>();
        XmlNode turntablePropsNode = doc.SelectSingleNode("turntableprops");

        // The root is <turntableprops>; it has the same required integers as turntables, with name
        // in place of desc.
        foreach (XmlElement node in turntablePropsNode) {
            TurntableProp t = new TurntableProp();
            t.Id = int.Parse(node.GetAttribute("id"));
            t.Name = node.GetAttribute("name");
            t.Prob = int.Parse(node.GetAttribute("prob"));
            t.ItemId = int.Parse(node.GetAttribute("item-id"));
            t.Amount = int.Parse(node.GetAttribute("amount"));
            t.Img = node.GetAttribute("img");

            turntableProps.Add(t);
        }
        return turntableProps;
    }
    #endregion
    #region 加载成就
    public static List<Star> LoadStarXml(XmlDocument doc)
    {
        List<Star> stars = new List<Star>();
        XmlNode starsNode = doc.SelectSingleNode("stars");

        foreach (XmlElement node in starsNode)
        {
            Star star = new Star();
            star.Id = int.Parse(node.GetAttribute("id"));
            star.Amount = int.Parse(node.GetAttribute("amount"));
            // item holds reward pairs "itemId_amount" joined by '|'. For example, "3_10|5_2" adds
            // 3→10 and 5→2 to ItemDic. Each part must contain '_' with an integer on both sides,
            // or Split leaves too few entries and indexing throws.
            string str = node.GetAttribute("item");
            string[] strArr = str.Split('|');
            foreach (string item in strArr)
            {
                string[] itemArr = item.Split('_');
                star.ItemDic.Add(int.Parse(itemArr[0]), int.Parse(itemArr[1]));
            }

            stars.Add(star);
        }

        return stars;
    }
    #endregion

    #region 加载周历
    public static List<WeekTasks> LoadWeekTasksXml(XmlDocument doc)
    {
        List<WeekTasks> weekTasks = new List<WeekTasks>();
        XmlNode weekTasksNode = doc.SelectSingleNode("weektasks");

        foreach (XmlElement node in weekTasksNode)
        {
            WeekTasks task = new WeekTasks();
            task.Id = int.Parse(node.GetAttribute("id"));
            task.Day = node.GetAttribute("day");
            task.Description = node.GetAttribute("description");
            task.StageId = int.Parse(node.GetAttribute("stageId"));
            // Uses the same "itemId_amount|..." pair format as stars. day is kept as a string, and
            // stageId is spelled in camelCase.
            string str = node.GetAttribute("item");
            string[] strArr = str.Split('|');
            foreach (string item in strArr)
            {
                string[] itemArr = item.Split('_');
                task.ItemDic.Add(int.Parse(itemArr[0]), int.Parse(itemArr[1]));
            }

            weekTasks.Add(task);
        }

        return weekTasks;
    }
    #endregion

    #region 加载新手礼包

    public static List<NewbeeGift> LoadNewbeeGiftXml(XmlDocument doc) {
        List<NewbeeGift> newbeeGifts = new List<NewbeeGift>();
        // The root is <newbeegifts>; id, item-id and amount are required integers.
        XmlNode newbeeGiftsNode = doc.SelectSingleNode("newbeegifts");

        foreach (XmlElement node in newbeeGiftsNode) {
            NewbeeGift newbeeGift = new NewbeeGift();
            newbeeGift.Id = int.Parse(node.GetAttribute("id"));
            newbeeGift.Name = node.GetAttribute("name");
            newbeeGift.ItemId = int.Parse(node.GetAttribute("item-id"));
            newbeeGift.Amount = int.Parse(node.GetAttribute("amount"));
            newbeeGifts.Add(newbeeGift);
        }
        return newbeeGifts;
    }
    #endregion

    #region 加载每日登陆

    public static List<DailyLogin> LoadDailyLoginXml(XmlDocument doc) {
        List<DailyLogin> dailyLogins = new List<DailyLogin>();
        // The root is <dailylogin>, the same as the file name. The item attribute uses the
        // "id_amount|id_amount" pair format.
        XmlNode dailyLoginsNode = doc.SelectSingleNode("dailylogin");
        foreach (XmlElement node in dailyLoginsNode) {
            DailyLogin login = new DailyLogin();
            login.Id = int.Parse(node.GetAttribute("id"));
            string str = node.GetAttribute("item");
            string[] strArr = str.Split('|');
            foreach (string item in strArr) {
                string[] itemArr = item.Split('_');
                login.ItemDic.Add(int.Parse(itemArr[0]), int.Parse(itemArr[1]));
            }

            dailyLogins.Add(login);
        }

        return dailyLogins;
    }

    #endregion

    #region 加载商品
    public static List<Goods> LoadGoodsXml(XmlDocument doc)
    {
        List<Goods> goods = new List<Goods>();
        // The root is <goods-list>. tag and show-newshop are optional; every other attribute is
        // required.
        XmlNode goodsNode = doc.SelectSingleNode("goods-list");

        foreach (XmlElement node in goodsNode)
        {
            Goods g = new Goods();
            g.Id = int.Parse(node.GetAttribute("id"));
            g.Name = node.GetAttribute("name");
            g.Description = node.GetAttribute("description");
            g.Price = float.Parse(node.GetAttribute("price"), CultureInfo.InvariantCulture);
            g.Amount = int.Parse(node.GetAttribute("amount"));
            g.ItemId = int.Parse(node.GetAttribute("item-id"));
            // The integer is cast straight to the enum, and C# does not check that the value is a
            // defined member.
            g.ItemType = (ItemType)int.Parse(node.GetAttribute("item-type"));
            g.PaymentType = (PaymentType)int.Parse(node.GetAttribute("payment-type"));
            g.FreeGive = int.Parse(node.GetAttribute("free-give"));
            g.ShowInShop = bool.Parse(node.GetAttribute("show-in-shop"));
            // When tag or show-newshop is absent, the property keeps whatever value Goods gives it
            // on construction.
            if (node.HasAttribute("tag"))
            {
                g.Tag = node.GetAttribute("tag");
            }
            if (node.HasAttribute("show-newshop"))
            {
                g.ShowNewShop = bool.Parse(node.GetAttribute("show-newshop"));
            }
            g.OrderId = int.Parse(node.GetAttribute("order-id"));
            g.Img = node.GetAttribute("img");
            g.PayCode = node.GetAttribute("pay-code");
            g.SystemPlatform = int.Parse(node.GetAttribute("system-platform"));
            g.PublishPlatform = int.Parse(node.GetAttribute("publish-platform"));
            goods.Add(g);
        }

        //按OrderId排序
        for (int i = 0, n = goods.Count; i < n - 1; i++)
        {
            for (int j = i + 1; j < n; j++)
            {
                if (goods[i].OrderId > goods[j].OrderId)
                {
                    Goods temp = goods[i];
                    goods[i] = goods[j];
                    goods[j] = temp;
                }
            }
        }
        return goods;
    }
    #endregion

    //保存
    public static void Save(String filename,XmlDocument doc) 
    {
        // filename is used exactly as given, so include the extension. Saving "cannons.xml" makes
        // LoadXmlFile("cannons") pick this copy over the bundled one.
        String path = Application.persistentDataPath + "/" + filename;
        //创建文件
        FileInfo fileInfo = new FileInfo(path);
        if (fileInfo.Exists == true)
        {
            // An existing file is removed before CreateText opens a new one at the same path.
            fileInfo.Delete();
        }
        StreamWriter writer = fileInfo.CreateText();

        doc.Save(writer);
        // Close flushes the buffered text to the file.
        writer.Close();
    }

    #region 任务
    public static List<Task> LoadTaskXml(XmlDocument doc)
    {
        List<Task> list = new List<Task>();
        // The root is <tasks>; every integer attribute is required on each task.
        XmlNode node = doc.SelectSingleNode("tasks");
        foreach (XmlElement e in node)
        {
            Task t = new Task();
            t.Id = int.Parse(e.GetAttribute("id"));
            t.Name = e.GetAttribute("name");
            t.Description = e.GetAttribute("description");
            t.RewardDescription = e.GetAttribute("reward-description");
            t.Type = int.Parse(e.GetAttribute("type"));
            t.DetailType = int.Parse(e.GetAttribute("detail-type"));
            t.PreLevel = int.Parse(e.GetAttribute("pre-level"));
            t.PreTask = int.Parse(e.GetAttribute("pre-task"));
            t.Completion = int.Parse( e.GetAttribute("completion"));
            // Maps "0" to true and every other value, including "1" or an absent attribute, to
            // false. The choice goes through bool.Parse of the literal "true" or "false".
            t.IsRepeat = bool.Parse( e.GetAttribute("is-repeat") == "0" ? "true":"false" );
            t.IsAdd = bool.Parse(e.GetAttribute("is-add") == "0" ? "true" : "false");
            t.Reward = e.GetAttribute("reward");
            t.Activeness = int.Parse(e.GetAttribute("activeness"));
            
            string sTime = e.GetAttribute("start-time");
            // start-time and end-time are optional; when blank, the properties keep their
            // defaults. DateTime.Parse reads them using the current culture.
            if (sTime != null && !sTime.Equals(string.Empty))
            {
                t.StartTime = DateTime.Parse(sTime);
            }

            string eTime = e.GetAttribute("end-time");
            if (eTime != null && !eTime.Equals(string.Empty))
            {
                t.EndTime = DateTime.Parse(eTime);
            }
            list.Add(t);
        }

        return list;
    }
	#region 每日玩家奖励
	public static List<DailyReward> LoadDailyRewardXml(XmlDocument doc)
	{
		List<DailyReward> list = new List<DailyReward>();
		// The root is <daily-rewards>; cannon-id is required as an integer even though the cannon
		// image is a plain string.
		XmlNode node = doc.SelectSingleNode("daily-rewards");
		foreach (XmlElement e in node)
		{
			DailyReward d = new DailyReward();
			d.Id = int.Parse(e.GetAttribute("id"));
			d.ItemId = int.Parse(e.GetAttribute("item-id"));
			d.Amount = int.Parse(e.GetAttribute("amount"));
			d.Img = e.GetAttribute("img");
			d.CannonId = int.Parse(e.GetAttribute("cannon-id"));
			d.CannonImg = e.GetAttribute("cannon-img");
			list.Add(d);
		}
		return list;
	}
	#endregion
    public static List<Level> LoadLevelXml(XmlDocument doc)
    {
        List<Level> list = new List<Level>();
        XmlNode node = doc.SelectSingleNode("levels");
        foreach (XmlElement e in node)
        {
            Level l = new Level();
            l.Id = int.Parse(e.GetAttribute("id"));
            l.Exp = int.Parse(e.GetAttribute("exp"));
            // Reward is filled from "id_amount|..." pairs, so "1_100|2_5" gives {1:100, 2:5}. A
            // repeated id throws ArgumentException from Dictionary.Add.
            l.Reward = new Dictionary<int, int>();
            foreach(string s in e.GetAttribute("reward").Split('|')){
                string[] reward = s.Split('_');
                l.Reward.Add(int.Parse(reward[0]), int.Parse(reward[1]));
            }

            // score-addition is a float read with InvariantCulture so it does not depend on the
            // device locale.
            l.ScoreAddition = float.Parse(e.GetAttribute("score-addition"), CultureInfo.InvariantCulture);
              
            list.Add(l);
        }
        return list;
    }
    #endregion

    #region 游戏道具
    public static List<SkillInfo> LoadSkillInfoXml(XmlDocument doc)
    {
        List<SkillInfo> list = new List<SkillInfo>();
        // The root is <skill-infos>; id and skill-type are required integers.
        XmlNode node = doc.SelectSingleNode("skill-infos");
        foreach (XmlElement e in node)
        {
            SkillInfo info = new SkillInfo();
            info.Id = int.Parse(e.GetAttribute("id"));
            info.Name = e.GetAttribute("name");
            info.Description = e.GetAttribute("description");
            info.SkillType = int.Parse(e.GetAttribute("skill-type"));
            list.Add(info);
        }
        return list;
    }

    #endregion
    #region 公告
    public static List<Notice> LoadNoticeXml(XmlDocument doc)
    {
        List<Notice> list = new List<Notice>();
        // The root is <notices>. Unlike tasks, start-time and end-time are required here, and both
        // are parsed with the current culture.
        XmlNode node = doc.SelectSingleNode("notices");
        foreach (XmlElement e in node)
        {
            Notice n = new Notice();
            n.Id = int.Parse(e.GetAttribute("id"));
            n.Title = e.GetAttribute("title");
            n.Content = e.GetAttribute("content");
            n.Type = int.Parse(e.GetAttribute("type"));
            n.StartTime = DateTime.Parse(e.GetAttribute("start-time"));
            n.EndTime = DateTime.Parse(e.GetAttribute("end-time"));
            n.StartLine = int.Parse(e.GetAttribute("start-line"));
            n.EndLine = int.Parse(e.GetAttribute("end-line"));
            list.Add(n);
        }
        return list;
    }
    #endregion

    #region 网络请求错误代码
    public static List<Error> LoadErrorxml(XmlDocument doc)
    {
        List<Error> list = new List<Error>();
        // The root is <errors>; each entry gives an error id and its description text, in file
        // order.
        XmlNode node = doc.SelectSingleNode("errors");
        foreach (XmlElement e in node)
        {
            Error er = new Error();
            er.Id = int.Parse(e.GetAttribute("id"));
            er.Description = e.GetAttribute("description");
            list.Add(er);
        }
        return list;
    }

    #endregion

    #region 道具礼包
    public static List<ItemGift> LoadItemGiftXml(XmlDocument doc)
    {
        List<ItemGift> gifts = new List<ItemGift>();
        // The root is <item-gifts>. item-list uses the same "id_amount|..." pair format as stars
        // and fills ItemIdDic.
        XmlNode itemList = doc.SelectSingleNode("item-gifts");

        foreach (XmlElement node in itemList)
        {
            ItemGift gift = new ItemGift();

            gift.Id = int.Parse(node.GetAttribute("id"));
            gift.ItemId = int.Parse(node.GetAttribute("item-id"));
            string str = node.GetAttribute("item-list");
            string[] strArr = str.Split('|');

            foreach (string item in strArr)
            {
                string[] itemArr = item.Split('_');
                gift.ItemIdDic.Add(int.Parse(itemArr[0]), int.Parse(itemArr[1]));
            }

            gifts.Add(gift);
        }


        return gifts;
    }
    #endregion

    #region 章节
    public static List<Chapter> LoadChapterXml(XmlDocument doc)
    {
        List<Chapter> list = new List<Chapter>();
        // The root is <chapters>; star is a required integer on each chapter.
        XmlNode node = doc.SelectSingleNode("chapters");
        foreach (XmlElement e in node)
        {
            Chapter d = new Chapter();
            d.Id = int.Parse(e.GetAttribute("id"));
            d.Name = e.GetAttribute("name");
            d.Star = int.Parse(e.GetAttribute("star"));
            list.Add(d);
        }
        return list;
    }
    #endregion

    #region 金币关卡
    public static List<GoldStage> LoadGoldStageXml(XmlDocument doc)
    {
        List<GoldStage> list = new List<GoldStage>();
        // The root is <gold-stages>; stage-id and gold are required integers.
        XmlNode node = doc.SelectSingleNode("gold-stages");
        foreach (XmlElement e in node)
        {
            GoldStage d = new GoldStage();
            d.Id = int.Parse(e.GetAttribute("id"));
            d.StageId = int.Parse(e.GetAttribute("stage-id"));
            d.Gold = int.Parse(e.GetAttribute("gold"));
            list.Add(d);
        }
        return list;
    }

    public static Map<int, int> LoadStageTypeConfigXml(XmlDocument doc)
    {
        Map<int, int> idTypeMap = new Map<int, int>();

        // Uses the same <stages> root name as LoadStagesXml but reads only each child's id and
        // type, putting id → type into the map.
        XmlNode node = doc.SelectSingleNode("stages");
        foreach (XmlElement e in node)
        {
            idTypeMap.Put(int.Parse(e.GetAttribute("id")), int.Parse(e.GetAttribute("type")));
        }

        return idTypeMap;
    }

    #endregion
}
