/*
 * Shortens and restores JSON text by swapping whole quoted keys and quoted call names with short
 * caret-wrapped codes, and renames keys in nested dictionary data. EnMacthStringMap replaces each
 * full text in mapStringCode with its code and MacthStringMap turns codes back into text. Both use
 * the static mapStringCode and fill it through initStringMap on first use, when it is empty.
 * MacthMap walks dictionaries and object arrays recursively and renames keys by a reverse lookup
 * in mapCode, which it fills through initMap when empty. DebugDic walks the same kind of structure
 * and writes each key and value to Unity's log.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

namespace Server.Tools
{
    /// <summary>
    /// All state lives in two static dictionaries, so every caller in the process shares one set of
    /// mappings and there is nothing to instantiate.
    /// </summary>
    public class CodeMapper
    {
        /// <summary>
        /// Read in reverse by MacthMap: an entry whose value equals an incoming key supplies its
        /// own key as the replacement name. MacthMap calls initMap whenever this dictionary is
        /// empty.
        /// </summary>
        public static Dictionary<string, string> mapCode = new Dictionary<string, string>();
        /// <summary>
        /// Maps full text to its short code. Keys are either a quoted JSON key with its trailing
        /// colon, such as "lv": , or a quoted call name with no colon, such as "Main.login". Values
        /// are short codes with a caret on each side. It is filled by initStringMap the first time
        /// either string method finds it empty.
        /// </summary>
        public static Dictionary<string, string> mapStringCode = new Dictionary<string, string>();

        public static void initMap()
        {


        }
        /// <summary>
        /// 配置替换文本
        /// </summary>
        public static void initStringMap()
        {
            // Each key in this first group is a whole "gType":"sys","iid":"…","num": run, so one
            // code stands for three fields. For example "gType":"sys","iid":"gold","num":100
            // becomes ^V0^100. The shorter keys "iid": and "num": also occur inside these runs. If
            // those shorter keys were replaced first, "iid": would already be ^1^ and the longer
            // run would never match. The result therefore depends on the dictionary enumerating
            // these entries before the single-key ones.
            mapStringCode.Add("\"gType\":\"sys\",\"iid\":\"gold\",\"num\":", "^V0^");
            mapStringCode.Add("\"gType\":\"sys\",\"iid\":\"spar\",\"num\":", "^W0^");
            mapStringCode.Add("\"gType\":\"sys\",\"iid\":\"action\",\"num\":", "^X0^");
            mapStringCode.Add("\"gType\":\"sys\",\"iid\":\"see\",\"num\":", "^Y0^");
            mapStringCode.Add("\"gType\":\"sys\",\"iid\":\"power\",\"num\":", "^Z0^");
            mapStringCode.Add("\"gType\":\"sys\",\"iid\":\"honor\",\"num\":", "^0A^");
            mapStringCode.Add("\"gType\":\"sys\",\"iid\":\"expU\",\"num\":", "^0B^");
            // This run ends in "exp","num": while the one above ends in "expU","num":. The quote
            // right after the name keeps either run from matching inside the other.
            mapStringCode.Add("\"gType\":\"sys\",\"iid\":\"exp\",\"num\":", "^0C^");
            mapStringCode.Add("\"gType\":\"sys\",\"iid\":\"numCha\",\"num\":", "^0D^");
            mapStringCode.Add("\"gType\":\"sys\",\"iid\":\"consume\",\"num\":", "^0E^");
            mapStringCode.Add("\"gType\":\"sys\",\"iid\":\"energy\",\"num\":", "^0F^");

            // This run stops after "iid": and leaves the item id and the rest of the object as
            // they are. For example "gType":"item","iid":123 becomes ^0G^123.
            mapStringCode.Add("\"gType\":\"item\",\"iid\":", "^0G^");
            // Keys from here on include the opening quote, the closing quote and the colon. A key
            // only matches a whole JSON key: "id": cannot match inside "iid": or "sid":, because
            // another letter, not a quote, comes before "id" there.
            mapStringCode.Add("\"id\":", "^0^");
            // "iid": also occurs inside the longer runs above, so those runs must be replaced
            // before this entry for them to match.
            mapStringCode.Add("\"iid\":", "^1^");
            mapStringCode.Add("\"lv\":", "^2^");
            // "num": ends every run in the first group, so the same ordering need holds for this
            // entry.
            mapStringCode.Add("\"num\":", "^3^");
            mapStringCode.Add("\"vip\":", "^4^");
            mapStringCode.Add("\"star\":", "^5^");
            mapStringCode.Add("\"uid\":", "^6^");
            mapStringCode.Add("\"group\":", "^7^");
            mapStringCode.Add("\"status\":", "^8^");
            mapStringCode.Add("\"type\":", "^9^");
            mapStringCode.Add("\"award\":", "^a^");
            mapStringCode.Add("\"embed\":", "^b^");
            mapStringCode.Add("\"ext\":", "^c^");
            mapStringCode.Add("\"isEquip\":", "^d^");
            mapStringCode.Add("\"info\":", "^e^");
            mapStringCode.Add("\"time\":", "^f^");
            mapStringCode.Add("\"isShow\":", "^g^");
            mapStringCode.Add("\"sort\":", "^h^");
            mapStringCode.Add("\"friend\":", "^i^");
            mapStringCode.Add("\"min\":", "^j^");
            mapStringCode.Add("\"max\":", "^k^");
            mapStringCode.Add("\"isHot\":", "^l^");
            mapStringCode.Add("\"price\":", "^m^");
            mapStringCode.Add("\"costtype\":", "^n^");
            mapStringCode.Add("\"serverTime\":", "^o^");
            mapStringCode.Add("\"data\":", "^p^");
            mapStringCode.Add("\"notabletime\":", "^q^");
            mapStringCode.Add("\"reds\":", "^r^");
            mapStringCode.Add("\"activity\":", "^s^");
            mapStringCode.Add("\"box\":", "^t^");
            mapStringCode.Add("\"mail\":", "^u^");
            mapStringCode.Add("\"signin\":", "^v^");
            mapStringCode.Add("\"mission\":", "^w^");
            mapStringCode.Add("\"firstcharge\":", "^x^");
            mapStringCode.Add("\"userMailTime\":", "^y^");

            mapStringCode.Add("\"name\":", "^z^");
            mapStringCode.Add("\"point\":", "^A^");
            mapStringCode.Add("\"gold\":", "^B^");
            mapStringCode.Add("\"honor\":", "^C^");
            mapStringCode.Add("\"canUseTime\":", "^D^");
            mapStringCode.Add("\"equips\":", "^E^");
            mapStringCode.Add("\"gType1\":", "^F^");
            mapStringCode.Add("\"isGet\":", "^G^");
            mapStringCode.Add("\"delTime\":", "^H^");
            mapStringCode.Add("\"starlv\":", "^I^");
            mapStringCode.Add("\"career\":", "^J^");
            mapStringCode.Add("\"avatar\":", "^K^");
            mapStringCode.Add("\"exp\":", "^L^");
            mapStringCode.Add("\"starrate\":", "^M^");
            mapStringCode.Add("\"powerstatus\":", "^N^");
            mapStringCode.Add("\"sex\":", "^O^");
            mapStringCode.Add("\"quality\":", "^P^");
            mapStringCode.Add("\"isFollow\":", "^Q^");
            mapStringCode.Add("\"slv\":", "^R^");
            mapStringCode.Add("\"inForm\":", "^S^");
            mapStringCode.Add("\"trainDT\":", "^T^");
            mapStringCode.Add("\"trainET\":", "^U^");
            mapStringCode.Add("\"card\":", "^V^");
            mapStringCode.Add("\"anum\":", "^W^");
            mapStringCode.Add("\"pid\":", "^X^");
            mapStringCode.Add("\"isUse\":", "^Y^");
            mapStringCode.Add("\"ranking\":", "^Z^");
            // The codes are case-sensitive, so ^a1^ here and ^A1^ further down stay distinct.
            // String.Replace compares ordinally, which keeps their decoding apart.
            mapStringCode.Add("\"fight\":", "^a1^");
            mapStringCode.Add("\"spar\":", "^b1^");
            mapStringCode.Add("\"dif\":", "^c1^");
            mapStringCode.Add("\"awards\":", "^d1^");
            mapStringCode.Add("\"list\":", "^e1^");
            mapStringCode.Add("\"resetTime\":", "^f1^");
            mapStringCode.Add("\"reason\":", "^g1^");
            mapStringCode.Add("\"dayGold\":", "^h1^");
            mapStringCode.Add("\"dayHonor\":", "^i1^");
            mapStringCode.Add("\"seasonGold\":", "^j1^");
            mapStringCode.Add("\"seasonHonor\":", "^k1^");
            mapStringCode.Add("\"items\":", "^l1^");
            mapStringCode.Add("\"config\":", "^m1^");
            mapStringCode.Add("\"rtime\":", "^n1^");
            mapStringCode.Add("\"boughtVIP\":", "^o1^");
            mapStringCode.Add("\"refreshSpar\":", "^p1^");
            mapStringCode.Add("\"addCards\":", "^q1^");
            mapStringCode.Add("\"key\":", "^r1^");
            mapStringCode.Add("\"value\":", "^s1^");
            mapStringCode.Add("\"mid\":", "^t1^");
            mapStringCode.Add("\"now\":", "^u1^");
            mapStringCode.Add("\"scene\":", "^v1^");
            mapStringCode.Add("\"platform\":", "^w1^");
            mapStringCode.Add("\"action\":", "^x1^");
            mapStringCode.Add("\"result\":", "^y1^");
            mapStringCode.Add("\"timeAction\":", "^z1^");
            mapStringCode.Add("\"copystar\":", "^a2^");
            mapStringCode.Add("\"stars\":", "^b2^");
            mapStringCode.Add("\"todayNum\":", "^c2^");
            mapStringCode.Add("\"prized\":", "^d2^");
            mapStringCode.Add("\"urlLogo\":", "^e2^");
            mapStringCode.Add("\"raids\":", "^f2^");
            mapStringCode.Add("\"prizedtime\":", "^g2^");
            mapStringCode.Add("\"players\":", "^h2^");
            mapStringCode.Add("\"addAction\":", "^i2^");
            mapStringCode.Add("\"sys\":", "^j2^");
            mapStringCode.Add("\"isComplete\":", "^k2^");
            mapStringCode.Add("\"time_s\":", "^l2^");
            mapStringCode.Add("\"time_e\":", "^m2^");
            mapStringCode.Add("\"fighttoken\":", "^n2^");
            mapStringCode.Add("\"needNum\":", "^o2^");
            mapStringCode.Add("\"pets\":", "^p2^");
            mapStringCode.Add("\"subAction\":", "^q2^");
            mapStringCode.Add("\"ladderNum\":", "^r2^");
            mapStringCode.Add("\"cd_time\":", "^s2^");
            mapStringCode.Add("\"consume\":", "^t2^");
            mapStringCode.Add("\"addNum\":", "^u2^");
            mapStringCode.Add("\"countTime\":", "^v2^");
            mapStringCode.Add("\"playersId\":", "^w2^");
            mapStringCode.Add("\"seasonInfo\":", "^x2^");
            mapStringCode.Add("\"season\":", "^y2^");
            mapStringCode.Add("\"beginDate\":", "^z2^");
            mapStringCode.Add("\"endDate\":", "^a3^");
            mapStringCode.Add("\"seasonAward\":", "^b3^");
            mapStringCode.Add("\"hitNum\":", "^c3^");
            mapStringCode.Add("\"hitType\":", "^d3^");
            mapStringCode.Add("\"rounds\":", "^e3^");
            mapStringCode.Add("\"gg_data\":", "^f3^");
            mapStringCode.Add("\"isFeed\":", "^g3^");
            mapStringCode.Add("\"endTime\":", "^h3^");
            mapStringCode.Add("\"gg_missions\":", "^i3^");
            mapStringCode.Add("\"ok\":", "^j3^");
            mapStringCode.Add("\"slPrtET\":", "^k3^");
            mapStringCode.Add("\"step\":", "^l3^");
            mapStringCode.Add("\"isRide\":", "^m3^");
            mapStringCode.Add("\"evolve\":", "^n3^");
            mapStringCode.Add("\"timeLv\":", "^o3^");
            mapStringCode.Add("\"blessingNum\":", "^p3^");
            mapStringCode.Add("\"u_iid\":", "^q3^");
            mapStringCode.Add("\"u_num\":", "^r3^");
            mapStringCode.Add("\"u_spar\":", "^s3^");
            mapStringCode.Add("\"userBox\":", "^t3^");
            mapStringCode.Add("\"luckyNum\":", "^u3^");
            mapStringCode.Add("\"limitScore\":", "^v3^");
            mapStringCode.Add("\"pet\":", "^w3^");
            mapStringCode.Add("\"formation\":", "^x3^");
            mapStringCode.Add("\"rides\":", "^y3^");
            mapStringCode.Add("\"superEquip\":", "^z3^");
            mapStringCode.Add("\"userInfo\":", "^a4^");
            mapStringCode.Add("\"award_group\":", "^b4^");
            mapStringCode.Add("\"SeasonUpdate\":", "^c4^");
            mapStringCode.Add("\"isSeasonGift\":", "^d4^");
            mapStringCode.Add("\"award_point\":", "^e4^");
            mapStringCode.Add("\"DayUpdate\":", "^f4^");
            mapStringCode.Add("\"max_num\":", "^g4^");
            mapStringCode.Add("\"playersInfo\":", "^h4^");
            mapStringCode.Add("\"isTime\":", "^i4^");
            mapStringCode.Add("\"allAward\":", "^j4^");
            mapStringCode.Add("\"fightRuslut\":", "^k4^");
            mapStringCode.Add("\"costtime\":", "^l4^");
            mapStringCode.Add("\"red\":", "^m4^");
            mapStringCode.Add("\"power\":", "^n4^");
            mapStringCode.Add("\"eIndex\":", "^o4^");
            mapStringCode.Add("\"addGold\":", "^p4^");
            mapStringCode.Add("\"str\":", "^q4^");
            mapStringCode.Add("\"eid\":", "^r4^");
            mapStringCode.Add("\"promoteFlag\":", "^s4^");
            mapStringCode.Add("\"fightResult\":", "^t4^");
            mapStringCode.Add("\"totalPoint\":", "^u4^");
            mapStringCode.Add("\"playerInfo\":", "^v4^");
            mapStringCode.Add("\"rank\":", "^w4^");
            mapStringCode.Add("\"pkNum\":", "^x4^");
            mapStringCode.Add("\"aid\":", "^y4^");
            mapStringCode.Add("\"numGet\":", "^z4^");
            mapStringCode.Add("\"buyNum\":", "^a5^");
            mapStringCode.Add("\"property\":", "^b5^");
            mapStringCode.Add("\"pTime\":", "^c5^");
            mapStringCode.Add("\"prizeTime\":", "^d5^");
            mapStringCode.Add("\"day_mid\":", "^e5^");
            mapStringCode.Add("\"action_buy\":", "^f5^");
            mapStringCode.Add("\"active\":", "^g5^");
            mapStringCode.Add("\"active_mid\":", "^h5^");
            mapStringCode.Add("\"me\":", "^i5^");
            mapStringCode.Add("\"subGold\":", "^j5^");
            mapStringCode.Add("\"user_equip\":", "^k5^");
            mapStringCode.Add("\"idsArr\":", "^l5^");
            mapStringCode.Add("\"addExp\":", "^m5^");
            mapStringCode.Add("\"err\":", "^n5^");
            mapStringCode.Add("\"item\":", "^o5^");
            mapStringCode.Add("\"newUser\":", "^p5^");
            mapStringCode.Add("\"user\":", "^q5^");
            mapStringCode.Add("\"stage\":", "^r5^");
            mapStringCode.Add("\"isNpc\":", "^s5^");
            mapStringCode.Add("\"cspar\":", "^t5^");
            mapStringCode.Add("\"timeLogin\":", "^u5^");
            mapStringCode.Add("\"timeCreate\":", "^v5^");
            mapStringCode.Add("\"timeCha\":", "^w5^");
            mapStringCode.Add("\"loginTimes\":", "^x5^");
            mapStringCode.Add("\"dayLogin\":", "^y5^");
            mapStringCode.Add("\"trainSeat\":", "^z5^");
            mapStringCode.Add("\"lastPayTime\":", "^a6^");
            mapStringCode.Add("\"payTime\":", "^b6^");
            mapStringCode.Add("\"payTimes\":", "^c6^");
            mapStringCode.Add("\"belssTimes\":", "^d6^");
            mapStringCode.Add("\"waterTimes\":", "^e6^");
            mapStringCode.Add("\"arrestTimes\":", "^f6^");
            mapStringCode.Add("\"saveTimes\":", "^g6^");
            mapStringCode.Add("\"master\":", "^h6^");
            mapStringCode.Add("\"endlessnum\":", "^i6^");
            mapStringCode.Add("\"towers\":", "^j6^");
            mapStringCode.Add("\"towersP\":", "^k6^");
            mapStringCode.Add("\"towersReset\":", "^l6^");
            mapStringCode.Add("\"towersRTime\":", "^m6^");
            mapStringCode.Add("\"monthcard\":", "^n6^");
            mapStringCode.Add("\"monthcardEndT\":", "^o6^");
            mapStringCode.Add("\"cardPrizeT\":", "^p6^");
            mapStringCode.Add("\"signins\":", "^q6^");
            mapStringCode.Add("\"signTime\":", "^r6^");
            mapStringCode.Add("\"charges\":", "^s6^");
            mapStringCode.Add("\"boxes\":", "^t6^");
            mapStringCode.Add("\"mealTime\":", "^u6^");
            mapStringCode.Add("\"giftNum\":", "^v6^");
            mapStringCode.Add("\"isBlack\":", "^w6^");
            mapStringCode.Add("\"newMail\":", "^x6^");
            mapStringCode.Add("\"actionMax\":", "^y6^");
            mapStringCode.Add("\"missions\":", "^z6^");
            mapStringCode.Add("\"isSee\":", "^a7^");
            mapStringCode.Add("\"isGetNew\":", "^b7^");
            mapStringCode.Add("\"isGetDate\":", "^c7^");
            mapStringCode.Add("\"isGetYearDate\":", "^d7^");
            mapStringCode.Add("\"sound\":", "^e7^");
            mapStringCode.Add("\"skinSkill\":", "^f7^");
            mapStringCode.Add("\"expBless\":", "^g7^");
            mapStringCode.Add("\"scenes\":", "^h7^");
            mapStringCode.Add("\"resetEliteT\":", "^i7^");
            mapStringCode.Add("\"reactTimes\":", "^j7^");
            mapStringCode.Add("\"slPrtDT\":", "^k7^");
            mapStringCode.Add("\"isElRset\":", "^l7^");
            mapStringCode.Add("\"arrest_buy\":", "^m7^");
            mapStringCode.Add("\"giftLv\":", "^n7^");
            mapStringCode.Add("\"gaTime\":", "^o7^");
            mapStringCode.Add("\"guildDT\":", "^p7^");
            mapStringCode.Add("\"guildET\":", "^q7^");
            mapStringCode.Add("\"graded_gflag\":", "^r7^");
            mapStringCode.Add("\"challenge\":", "^s7^");
            mapStringCode.Add("\"isHead\":", "^t7^");
            mapStringCode.Add("\"isGetMidAutumnAction\":", "^u7^");
            mapStringCode.Add("\"NationalBuyNum\":", "^v7^");
            mapStringCode.Add("\"charmW\":", "^w7^");
            mapStringCode.Add("\"charmM\":", "^x7^");

            mapStringCode.Add("\"switchs\":", "^y7^");

            mapStringCode.Add("\"chestLv\":", "^z7^");

            mapStringCode.Add("\"isShowFashion\":", "^a8^");

            mapStringCode.Add("\"chestExp\":", "^b8^");

            mapStringCode.Add("\"chestUpgradeEndTime\":", "^c8^");

            mapStringCode.Add("\"inviteGetPrizeN\":", "^d8^");
            mapStringCode.Add("\"shareGetPrizeN\":", "^e8^");
            mapStringCode.Add("\"inviteSucNum\":", "^f8^");
            mapStringCode.Add("\"getInvitePrize\":", "^g8^");
            mapStringCode.Add("\"getJoinGroupPrize\":", "^h8^");
            mapStringCode.Add("\"compsIid\":", "^i8^");
            mapStringCode.Add("\"compsNum\":", "^j8^");

            mapStringCode.Add("\"user_day_mission\":", "^k8^");
            mapStringCode.Add("\"userList\":", "^l8^");

            mapStringCode.Add("\"starTime\":", "^m8^");
            mapStringCode.Add("\"weekPet\":", "^n8^");
            mapStringCode.Add("\"weekItems\":", "^o8^");

            mapStringCode.Add("\"openTimeShop\":", "^p8^");
            mapStringCode.Add("\"timeShopName\":", "^q8^");

            mapStringCode.Add("\"base_day_mission\":", "^r8^");

            mapStringCode.Add("\"userPK\":", "^s8^");

            mapStringCode.Add("\"maxAddNum\":", "^t8^");
            mapStringCode.Add("\"isFail\":", "^u8^");
            mapStringCode.Add("\"baseAward\":", "^v8^");
            mapStringCode.Add("\"lvUp\":", "^w8^");
            mapStringCode.Add("\"lvDown\":", "^x8^");

            mapStringCode.Add("\"gg_addActive\":", "^y8^");
            mapStringCode.Add("\"gg_s_missions\":", "^z8^");
            mapStringCode.Add("\"rates\":", "^a9^");
            mapStringCode.Add("\"costs\":", "^b9^");
            mapStringCode.Add("\"costItems\":", "^c9^");
            mapStringCode.Add("\"userData\":", "^d9^");
            mapStringCode.Add("\"maxNum\":", "^e9^");

            mapStringCode.Add("\"holenum\":", "^f9^");
            mapStringCode.Add("\"addPower\":", "^g9^");

            mapStringCode.Add("\"addHonor\":", "^h9^");
            mapStringCode.Add("\"highLv\":", "^i9^");
            mapStringCode.Add("\"moreWin\":", "^j9^");
            mapStringCode.Add("\"ranGold\":", "^k9^");
            mapStringCode.Add("\"sameSex\":", "^l9^");
            mapStringCode.Add("\"magic\":", "^m9^");
            mapStringCode.Add("\"addFormExp\":", "^n9^");
            mapStringCode.Add("\"ids\":", "^o9^");

            mapStringCode.Add("\"ride\":", "^p9^");


            mapStringCode.Add("\"oppositeSex\":", "^q9^");
            mapStringCode.Add("\"hunter\":", "^r9^");

            mapStringCode.Add("\"btn\":", "^s9^");
            mapStringCode.Add("\"mission2\":", "^t9^");

            mapStringCode.Add("\"user_worldbossC\":", "^u9^");
            mapStringCode.Add("\"myRank\":", "^v9^");
            mapStringCode.Add("\"user_worldboss\":", "^w9^");
            mapStringCode.Add("\"opened\":", "^x9^");
            mapStringCode.Add("\"hurt\":", "^y9^");
            mapStringCode.Add("\"resettime\":", "^A1^");
            mapStringCode.Add("\"startTime\":", "^B1^");

            mapStringCode.Add("\"freenum\":", "^C1^");
            mapStringCode.Add("\"payspar\":", "^D1^");
            mapStringCode.Add("\"openTimes\":", "^E1^");
            mapStringCode.Add("\"period\":", "^F1^");

            mapStringCode.Add("\"avatar2\":", "^G1^");
            mapStringCode.Add("\"urlLogo2\":", "^H1^");
            mapStringCode.Add("\"stage2\":", "^I1^");
            mapStringCode.Add("\"dayLogin2\":", "^J1^");

            mapStringCode.Add("\"channel\":", "^K1^");
            mapStringCode.Add("\"version\":", "^L1^");
            mapStringCode.Add("\"download\":", "^M1^");

            mapStringCode.Add("\"openid\":", "^N1^");
            mapStringCode.Add("\"sessionkey\":", "^O1^");

            mapStringCode.Add("\"dsessionkey\":", "^P1^");
            mapStringCode.Add("\"month\":", "^Q1^");
            mapStringCode.Add("\"prizes\":", "^R1^");

            mapStringCode.Add("\"monthNow\":", "^S1^");
            mapStringCode.Add("\"dayNow\":", "^T1^");


            mapStringCode.Add("\"openname\":", "^U1^");


            mapStringCode.Add("\"channelid\":", "^V1^");
            mapStringCode.Add("\"channelname\":", "^W1^");

            mapStringCode.Add("\"sids\":", "^X1^");


            mapStringCode.Add("\"zonegroup\":", "^Y1^");
            mapStringCode.Add("\"servers\":", "^Z1^");
            mapStringCode.Add("\"serverURL\":", "^A2^");
            mapStringCode.Add("\"accounts\":", "^B2^");
            mapStringCode.Add("\"velvaRaSessionKey\":", "^C2^");
            mapStringCode.Add("\"todayNum1\":", "^D2^");
            mapStringCode.Add("\"todayNum2\":", "^E2^");
            mapStringCode.Add("\"todayNum3\":", "^F2^");
            mapStringCode.Add("\"refreshTime1\":", "^G2^");
            mapStringCode.Add("\"refreshTime2\":", "^H2^");
            mapStringCode.Add("\"refreshTime3\":", "^I2^");


            mapStringCode.Add("\"sid\":", "^J2^");
            mapStringCode.Add("\"sname\":", "^K2^");
            mapStringCode.Add("\"savatar\":", "^L2^");
            mapStringCode.Add("\"scareer\":", "^M2^");

            mapStringCode.Add("\"title\":", "^N2^");
            mapStringCode.Add("\"content\":", "^O2^");
            mapStringCode.Add("\"time1\":", "^P2^");
            mapStringCode.Add("\"time2\":", "^Q2^");
            mapStringCode.Add("\"time3\":", "^R2^");
            mapStringCode.Add("\"time4\":", "^S2^");
            mapStringCode.Add("\"rtimes1\":", "^T2^");
            mapStringCode.Add("\"rtimes2\":", "^U2^");
            mapStringCode.Add("\"rtimes3\":", "^V2^");
            mapStringCode.Add("\"rtimes4\":", "^W2^");
            mapStringCode.Add("\"maxTimes1\":", "^X2^");
            mapStringCode.Add("\"maxTimes2\":", "^Y2^");
            mapStringCode.Add("\"maxTimes3\":", "^Z2^");
            mapStringCode.Add("\"maxTimes4\":", "^A3^");


            // These entries have no colon, so they match a call name wherever it appears as a
            // quoted string value, not only as a key. For example "func":"Main.login" encodes to
            // ^A0^^A5^, using the "func": entry further down.
            mapStringCode.Add("\"Main.login\"", "^A5^");
            mapStringCode.Add("\"Fight.fightStart\"", "^B5^");
            mapStringCode.Add("\"Main.updateTimeAction\"", "^C5^");
            mapStringCode.Add("\"Fight.fightEnd\"", "^D5^");
            mapStringCode.Add("\"Me.setStep\"", "^E5^");
            mapStringCode.Add("\"Me.myExtra\"", "^F5^");
            mapStringCode.Add("\"Game.gameConfig\"", "^G5^");
            mapStringCode.Add("\"Me.update_fight\"", "^H5^");
            mapStringCode.Add("\"WeaponLib.loadEquip_pet_ok\"", "^I5^");
            mapStringCode.Add("\"EquipShop.strongPet\"", "^J5^");
            mapStringCode.Add("\"Main.register\"", "^K5^");
            mapStringCode.Add("\"Box.getData\"", "^L5^");
            mapStringCode.Add("\"Box.sparBox\"", "^M5^");
            mapStringCode.Add("\"Me.setFormation\"", "^N5^");
            mapStringCode.Add("\"TrainHall.beginTrain\"", "^O5^");
            mapStringCode.Add("\"Activity.getTypes\"", "^P5^");
            mapStringCode.Add("\"Activity.getData\"", "^Q5^");
            mapStringCode.Add("\"Activity.getPrize\"", "^R5^");
            mapStringCode.Add("\"Me.myRides\"", "^S5^");
            mapStringCode.Add("\"Box.goldBox\"", "^T5^");
            mapStringCode.Add("\"Fight.getStars\"", "^U5^");
            mapStringCode.Add("\"Mission.getAward\"", "^V5^");
            mapStringCode.Add("\"MissionDaily.get_data\"", "^W5^");
            mapStringCode.Add("\"MissionDaily.getMissionAward\"", "^X5^");
            mapStringCode.Add("\"Signin.getData\"", "^Y5^");
            mapStringCode.Add("\"Signin.getPrize\"", "^Z5^");
            mapStringCode.Add("\"Friend.myFriends\"", "^A6^");
            mapStringCode.Add("\"Ride.ride\"", "^B6^");
            mapStringCode.Add("\"Ride.addEvolve\"", "^C6^");
            mapStringCode.Add("\"Ride.lvUp\"", "^D6^");
            mapStringCode.Add("\"Ride.timeOff\"", "^E6^");
            mapStringCode.Add("\"Ride.evolve\"", "^F6^");
            mapStringCode.Add("\"Fight.getScenePrizes\"", "^G6^");
            mapStringCode.Add("\"Mail.myMails\"", "^H6^");
            mapStringCode.Add("\"Mail.getPrize\"", "^I6^");
            mapStringCode.Add("\"Star2.strength\"", "^J6^");
            mapStringCode.Add("\"Star2.activate\"", "^K6^");
            mapStringCode.Add("\"TimeShop.getData\"", "^L6^");
            mapStringCode.Add("\"EquipShop.composeConfig\"", "^M6^");
            mapStringCode.Add("\"MissionDaily.get_award\"", "^N6^");
            mapStringCode.Add("\"Fight.raid\"", "^O6^");
            mapStringCode.Add("\"Ranking.getData\"", "^P6^");
            mapStringCode.Add("\"Friend.fightInfo\"", "^Q6^");
            mapStringCode.Add("\"Friend.fightStart\"", "^R6^");
            mapStringCode.Add("\"Friend.fightEnd\"", "^S6^");
            mapStringCode.Add("\"Star2.upStar\"", "^T6^");
            mapStringCode.Add("\"WeaponLib.loadEquip_pet\"", "^U6^");
            mapStringCode.Add("\"EquipShop.composeEquip\"", "^V6^");
            mapStringCode.Add("\"Star2.upQuality\"", "^W6^");
            mapStringCode.Add("\"Me.add_action\"", "^X6^");
            mapStringCode.Add("\"WeaponLib.unloadEquip_pet\"", "^Y6^");
            mapStringCode.Add("\"Item.open\"", "^Z6^");
            mapStringCode.Add("\"Ladder.getLadderInfo\"", "^A7^");
            mapStringCode.Add("\"EquipShop.composeSpar\"", "^B7^");
            mapStringCode.Add("\"Ladder.fightEnd\"", "^C7^");
            mapStringCode.Add("\"EquipShop.handlerSpar\"", "^D7^");
            mapStringCode.Add("\"Fight.refresh\"", "^E7^");
            mapStringCode.Add("\"Mine.getConfig\"", "^F7^");
            mapStringCode.Add("\"Mine.fightStart\"", "^G7^");
            mapStringCode.Add("\"Mine.fightEnd\"", "^H7^");
            mapStringCode.Add("\"TimeShop.buy\"", "^I7^");
            mapStringCode.Add("\"TimeShop.refresh\"", "^J7^");
            mapStringCode.Add("\"Ladder.speedup\"", "^K7^");
            mapStringCode.Add("\"Ladder.getLadderRanking\"", "^L7^");
            mapStringCode.Add("\"Charge.getData\"", "^M7^");
            mapStringCode.Add("\"Box.goldBox2\"", "^N7^");
            mapStringCode.Add("\"Friend.random\"", "^O7^");
            mapStringCode.Add("\"Star2.addExp\"", "^P7^");
            mapStringCode.Add("\"Consume.getData\"", "^Q7^");
            mapStringCode.Add("\"Pk.getDayMission\"", "^R7^");
            mapStringCode.Add("\"Pk.fightEnd\"", "^S7^");
            mapStringCode.Add("\"Power.add\"", "^T7^");
            mapStringCode.Add("\"Me.myElites\"", "^U7^");
            mapStringCode.Add("\"Gift.myGifts\"", "^V7^");
            mapStringCode.Add("\"Cdkey.getPrize\"", "^W7^");
            mapStringCode.Add("\"Friend.request\"", "^X7^");
            mapStringCode.Add("\"Mail.delete\"", "^Y7^");
            mapStringCode.Add("\"Consume.getVipDayAward\"", "^Z7^");
            mapStringCode.Add("\"Friend.reject\"", "^A8^");
            mapStringCode.Add("\"DigGold.getConfig\"", "^B8^");
            mapStringCode.Add("\"DigGold.dig\"", "^C8^");
            mapStringCode.Add("\"Me.setAvatar\"", "^D8^");
            mapStringCode.Add("\"EquipShop.strong\"", "^E8^");
            mapStringCode.Add("\"Friend.accept\"", "^F8^");
            mapStringCode.Add("\"Friend.sendGift\"", "^G8^");
            mapStringCode.Add("\"Bag.sellEquip\"", "^H8^");
            mapStringCode.Add("\"Friend.get_fm\"", "^I8^");
            mapStringCode.Add("\"Gift.getPrize\"", "^J8^");
            mapStringCode.Add("\"Friend.delete_friends\"", "^K8^");
            mapStringCode.Add("\"Tower.fightStart\"", "^L8^");
            mapStringCode.Add("\"Tower.fightEnd\"", "^M8^");
            mapStringCode.Add("\"TrainHall.trainAddSpeed\"", "^N8^");
            mapStringCode.Add("\"TrainHall.openSeat\"", "^O8^");
            mapStringCode.Add("\"EquipShop.upStar\"", "^P8^");
            mapStringCode.Add("\"Defend.getConfig\"", "^Q8^");
            mapStringCode.Add("\"Defend.fightStart\"", "^R8^");
            mapStringCode.Add("\"Defend.fightEnd\"", "^S8^");
            mapStringCode.Add("\"Tower.reset\"", "^T8^");
            mapStringCode.Add("\"Ladder.getDayOrSeasonAward\"", "^U8^");
            mapStringCode.Add("\"Tower.Raid\"", "^V8^");
            mapStringCode.Add("\"Endless.fightStart\"", "^W8^");
            mapStringCode.Add("\"Endless.fightEnd\"", "^X8^");
            mapStringCode.Add("\"Box.sparBox2\"", "^Y8^");
            mapStringCode.Add("\"Pk.speedup\"", "^Z8^");
            mapStringCode.Add("\"Pk.getMissionAward\"", "^A9^");
            mapStringCode.Add("\"Worship.setUserData\"", "^B9^");
            mapStringCode.Add("\"Pk.selectPlayer\"", "^C9^");
            mapStringCode.Add("\"Me.setName\"", "^D9^");
            mapStringCode.Add("\"Ladder.add_pkNum\"", "^E9^");
            mapStringCode.Add("\"Me.setAvatar2\"", "^F9^");
            mapStringCode.Add("\"Pk.add_pkNum\"", "^G9^");
            mapStringCode.Add("\"Chance.fightEnd\"", "^H9^");
            mapStringCode.Add("\"Chance.resetElite\"", "^I9^");
            mapStringCode.Add("\"Chance.mopupElite\"", "^J9^");
            mapStringCode.Add("\"SuperEquip.setUseSE\"", "^K9^");
            mapStringCode.Add("\"SuperEquip.upItem\"", "^L9^");
            mapStringCode.Add("\"SuperEquip.downUseSE\"", "^M9^");
            mapStringCode.Add("\"Box.vipBox\"", "^N9^");
            mapStringCode.Add("\"Box.luckyBox\"", "^O9^");
            mapStringCode.Add("\"Me.addExp\"", "^P9^");
            mapStringCode.Add("\"Adventure.getConfig\"", "^Q9^");
            mapStringCode.Add("\"Adventure.restart\"", "^R9^");
            mapStringCode.Add("\"Adventure.fightStart\"", "^S9^");
            mapStringCode.Add("\"Adventure.fightEnd\"", "^T9^");
            mapStringCode.Add("\"WorldBoss.getRank\"", "^U9^");
            mapStringCode.Add("\"WorldBoss.getData\"", "^V9^");
            mapStringCode.Add("\"WorldBoss.addNum\"", "^W9^");
            mapStringCode.Add("\"WorldBoss.fightStart\"", "^X9^");
            mapStringCode.Add("\"WorldBoss.fightEnd\"", "^Y9^");
            mapStringCode.Add("\"Fight.fightEnd2\"", "^Z9^");

            // Like the keys above, these carry a trailing colon and so only match text used as a
            // JSON key.
            mapStringCode.Add("\"func\":", "^A0^");
            mapStringCode.Add("\"servertime\":", "^B0^");
            mapStringCode.Add("\"debug\":", "^C0^");
            mapStringCode.Add("\"Identity\":", "^D0^");
            mapStringCode.Add("\"RandomURL\":", "^E0^");
            mapStringCode.Add("\"CheckCode\":", "^F0^");
            mapStringCode.Add("\"sData\":", "^G0^");
            mapStringCode.Add("\"zoneid\":", "^H0^");
            mapStringCode.Add("\"platid\":", "^I0^");
            mapStringCode.Add("\"deviceid\":", "^K0^");
            mapStringCode.Add("\"SystemHardware\":", "^L0^");
            mapStringCode.Add("\"SystemSoftware\":", "^M0^");
            mapStringCode.Add("\"resolution\":", "^N0^");
            mapStringCode.Add("\"network\":", "^O0^");
            mapStringCode.Add("\"TelecomOper\":", "^P0^");


            //留言系统
            mapStringCode.Add("\"Note.getNotables\"", "^Q0^");
            // Between the two "Note." call names are two more colon-terminated keys. Each uses its
            // own code, so its position among the call names does not affect matching.
            mapStringCode.Add("\"fid\":", "^R0^");
            mapStringCode.Add("\"cid\":", "^S0^");
            mapStringCode.Add("\"Note.getNotes\"", "^T0^");

            //RSA校验字段
            mapStringCode.Add("\"tsig\":", "^U0^");
        }
        /// <summary>
        /// Returns a new dictionary with the same values (nested dictionaries rebuilt) whose keys
        /// are renamed through mapCode. Keys not found among mapCode's values stay as they are. For
        /// example, if mapCode held {"a": "alpha"}, the input {"alpha": 1} would come back as {"a":
        /// 1}.
        /// </summary>
        public static Dictionary<string, object> MacthMap(Dictionary<string, object> dataDic)
        {
            // Lazy fill: initMap runs on every call for which mapCode is still empty, not only the
            // first one.
            if (mapCode.Count == 0)
            {
                initMap();
            }

            // The result is built in a separate dictionary, so the input's keys are never changed.
            // Arrays are the one exception, handled below.
            Dictionary<string, object> map = new Dictionary<string, object>();
            // A null value makes the GetType call below throw a NullReferenceException. The method
            // therefore expects every value in the tree to be non-null.
            foreach (string data in dataDic.Keys)
            {
                string newData = data;
                object tempData = dataDic[newData];
                string code;
                // Reverse lookup over values: each key costs a scan of mapCode. If several entries
                // share this value, FirstOrDefault takes whichever the enumeration reaches first.
                if (mapCode.ContainsValue(newData))
                {
                    code = mapCode.FirstOrDefault(q => q.Value == newData).Key;
                }
                else
                {
                    // With no mapping the key passes through unchanged. If it equals a renamed
                    // key, Add below throws an ArgumentException for the duplicate.
                    code = newData;
                }
                // The type checks compare exact runtime types, so this branch is taken only for a
                // bare new object(). Subclasses of Dictionary<string, object>, and arrays typed
                // other than object[], fall through to the final branch unchanged.
                if (tempData.GetType() == typeof(object))
                {
                    
                    // A plain object has no keys to rename, so it is copied across as the same
                    // reference.
                    map.Add(code, tempData);
                }
                else if (tempData.GetType() == typeof(Dictionary<string, object>))
                {

                    // Nested dictionaries are handled by recursion, so keys at every depth are
                    // renamed, each level into a fresh dictionary.
                    map.Add(code, MacthMap(tempData as Dictionary<string, object>));
                }
                else if (tempData.GetType() == typeof(object[]))
                {
                    // This is the same array instance as in the input, not a copy.
                    object[] objs = tempData as object[];
                    for (int i = 0; i < objs.Length; i++)
                    {
                        // Only dictionary elements are rewritten. Numbers, strings and nested
                        // arrays stay as they are, so a dictionary inside an inner array keeps its
                        // original keys. A null element throws here.
                        if (objs[i].GetType() == typeof(Dictionary<string, object>))
                        {
                            // Writing back into objs changes the caller's original array as well
                            // as the returned map, because both refer to the same array.
                            objs[i] = MacthMap(objs[i] as Dictionary<string, object>);
                        }
                    }
                    // The array stored under the renamed key is the mutated input array.
                    map.Add(code, objs);
                }else
                {
                    // Strings, numbers, booleans, lists and other types are stored unchanged.
                    map.Add(code, tempData);
                }
            }
            // The returned dictionary holds the same references for all non-dictionary values.
            return map;
        }
        /// <summary>
        /// Writes a nested dictionary to the Unity console, one Debug.Log call per entry. Values
        /// are shown through ToString, so nested collections appear as their type names before
        /// their contents are logged.
        /// </summary>
        public static void DebugDic(Dictionary<string, object> dataDic)
        {

            // Like MacthMap, a null value makes GetType throw, so logging stops at the first null.
            foreach (string key in dataDic.Keys)
            {
                object tempData = dataDic[key];
                // Every entry is logged here first, whatever its type. For a nested dictionary
                // this prints the key with the collection's type name, followed by its contents
                // through the recursion below.
                Debug.Log(key + "    " + tempData);
                // A bare object instance is logged a second time here, so it shows up twice in the
                // console.
                if (tempData.GetType() == typeof(object))
                {
                    Debug.Log(key + "    " + tempData);
                }
                else if (tempData.GetType() == typeof(Dictionary<string, object>))
                {
                    // Recursion prints nested entries with their own keys only, without the parent
                    // key, so the nesting depth cannot be read from the log.
                    DebugDic(tempData as Dictionary<string, object>);
                }
                else if (tempData.GetType() == typeof(object[]))
                {
                    // Elements are visited in index order, and a null element throws at the
                    // GetType check.
                    object[] objs = tempData as object[];
                    for (int i = 0; i < objs.Length; i++)
                    {
                        if (objs[i].GetType() == typeof(Dictionary<string, object>))
                        {
                            // Dictionaries inside the array are logged through recursion, under
                            // their own keys.
                            DebugDic(objs[i] as Dictionary<string, object>);
                        }
                        else
                        {
                            // Each other element is logged under the array's key. An array of
                            // three numbers stored under "ids" gives three lines that all start
                            // with ids.
                            Debug.Log(key + "    " + objs[i]);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Decodes: turns each short code back into its full text, the inverse of EnMacthStringMap.
        /// For example {^0^5,^2^3} becomes {"id":5,"lv":3}.
        /// </summary>
        public static string MacthStringMap(string dataStr)
        {
            // The Count check keeps initStringMap from running a second time, which would throw
            // because Dictionary.Add rejects keys already present.
            if (mapStringCode.Count == 0)
            {
                initStringMap();
            }
            // Replacements run in the dictionary's enumeration order, one full pass over the
            // string per entry. Each code carries a caret on both sides, so ^V^ cannot match
            // inside ^V0^ or ^V1^.
            foreach (string str in mapStringCode.Keys)
            {
                string newStr = mapStringCode[str];
                // Replaces every occurrence of this code in the whole string. An empty input stays
                // empty, and a null input throws here.
                dataStr = dataStr.Replace(newStr, str);
                // Early exit: once no caret is left, no code can remain and the remaining entries
                // are skipped. If the original text itself contains a caret, the loop runs through
                // all entries.
                if (!dataStr.Contains("^"))
                {
                    break;
                }
            }
            // Text that contains no codes comes back unchanged, apart from the early exit having
            // been checked.
            return dataStr;
        }

        /// <summary>
        /// Encodes: replaces each full text in mapStringCode with its short code, the inverse of
        /// MacthStringMap. For example {"id":5,"lv":3} becomes {^0^5,^2^3}, and "func":"Main.login"
        /// becomes ^A0^^A5^.
        /// </summary>
        public static string EnMacthStringMap(string dataStr)
        {
            // The same lazy fill as in MacthStringMap, sharing the one static dictionary, so
            // either method may be the first to trigger it.
            if (mapStringCode.Count == 0)
            {
                initStringMap();
            }


            // There is no early exit here: every entry is tried against the whole string, so the
            // cost grows with the number of entries times the string length.
            foreach (string str in mapStringCode.Keys)
            {
                string newStr = mapStringCode[str];
                // The order matters: a longer run such as "gType":"sys","iid":"gold","num": must
                // be replaced before the "iid": and "num": entries that occur inside it. Otherwise
                // those shorter keys get encoded one by one and the run's own code is never
                // produced.
                dataStr = dataStr.Replace(str, newStr);
            }

            // Keys not listed in mapStringCode stay in their full quoted form. MacthStringMap
            // leaves them unchanged when decoding.
            return dataStr;
        }
    }
}
