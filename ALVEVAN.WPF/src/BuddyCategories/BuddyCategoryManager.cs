/*
 * Keeps the in-memory buddy category list (AppState.GetBuddyCategories()) in step with the local
 * database and the server. At startup LoadBuddyCategories rebuilds each stored category from its
 * JSON buddy array and fills every buddy's details from the person repository. Once
 * SubscribeBuddyEvents has run, a server reply of category ids with update counts is compared with
 * memory. Removed categories are deleted from disk and memory, and new or changed ones are fetched
 * again. Each fetched category passes through SaveBuddyCategory, which writes it to disk and then
 * merges it into memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ALVEVAN.Entity.Server.Chat;
using Newtonsoft.Json;
using ALVEVAN.Business.Local;
using ALVEVAN.Business.Remote;
using ALVEVAN.Helper;
using ALVEVAN.PrivateEntity;
using ALVEVAN.Face.PrivateEndPointSrv;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using ALVEVAN.Entity;
using ChatClient;

namespace BuddyCategories
{
    /// <summary>
	/// 好友分组业务
	/// </summary>
    internal class BuddyCategoryManager
    {
        /// <summary>
        /// 订阅好友分组事件
        /// </summary>
        internal static void SubscribeBuddyEvents()
        {
            // The id reply is handled only while this handler is attached, so this must run before
            // RequestBuddyCategoryIds; subscribing twice makes every reply be processed twice.
            BuddyBiz.GetBuddyCategoryIdsSuccessed += new Action<List<KeyValue>>(OnBuddyCategoryIdsReceived);
            InformationBiz.GetBuddyCategoryByUpdateTimeSuccessed += new Action<BuddyCategory>(OnBuddyCategoryReceived);
        }

        /// <summary>
        /// 取消订阅好友分组事件
        /// </summary>
        internal static void UnsubscribeBuddyEvents()
        {
            // A freshly created delegate still removes the earlier one, because delegate equality
            // compares target and method, and these handlers are static.
            BuddyBiz.GetBuddyCategoryIdsSuccessed -= new Action<List<KeyValue>>(OnBuddyCategoryIdsReceived);
            InformationBiz.GetBuddyCategoryByUpdateTimeSuccessed -= new Action<BuddyCategory>(OnBuddyCategoryReceived);
        }

        /// <summary>
        /// 从本地数据库同步好友分组内容至远程内存数据库
        /// </summary>
        internal static void LoadBuddyCategories()
        {
            #region 读取本地离线数据
            //获取数据访问实体化对象
            var daoBuddyCategory = DBAccessBLL.BuddyCategoryDAL;
            //select对象
            var entityBuddyCategories = daoBuddyCategory.Select();
            #endregion
            #region 同步至远程内存数据库
            // A new item is built for every stored record; the variable is only declared outside
            // the loop and reused.
            BuddyCategoryItem buddyCategoryItem = null;
            JArray jaBuddy;
            //从硬盘取出的实体，需要重新在内存构建
            foreach (var entity in entityBuddyCategories)
            {
                buddyCategoryItem = new BuddyCategoryItem();
                buddyCategoryItem.BuddyCategoryId = entity.BuddyCategoryId;
                buddyCategoryItem.BuddyCategoryName = entity.CategoryName;
                //转反序列化
                jaBuddy = JsonHelper.ConvertStrToJson<JArray>(entity.BuddyIds);
                // When the stored BuddyIds text does not parse into an array, the category is
                // still added to memory, just without buddies from this record.
                if (jaBuddy != null)
                {
                    Guid personId;
                    string remarkName;
                    BuddyItem buddyNew;
                    foreach (JObject jt in jaBuddy)
                    {
                        // The buddy is listed even if this parse yields Guid.Empty, but
                        // SyncBuddyInfoFromSqlite then leaves its details unfilled.
                        personId = TypeParseHelper.StrToGuid(jt.Get<string>(DbColumns.PersonID));
                        remarkName = jt.Get<string>(DbColumns.THIRD_PARTY_REMARK_NAME);
                        //实体转换
                        buddyNew = new BuddyItem { ID = personId, RemarkName = remarkName };
                        // Contains uses BuddyItem's own equality, so a person repeated in the
                        // array is listed only once.
                        if (!buddyCategoryItem.BuddyList.Contains(buddyNew))
                        {
                            buddyCategoryItem.BuddyList.Add(buddyNew);
                        }
                        //保存至远程内存
                        SyncBuddyInfoFromSqlite(personId, buddyNew);
                    }

                    jaBuddy.Clear();
                    jaBuddy = null;
                }
                buddyCategoryItem.OrderId = entity.OrderId;
                buddyCategoryItem.UpdateCount = entity.UpdateCount;
                // Categories are appended in the order Select returns them; unlike
                // SaveBuddyCategory, the default category is not moved to the front here.
                AppState.GetBuddyCategories().Add(buddyCategoryItem);
            }
            entityBuddyCategories.Clear();
            entityBuddyCategories = null;
            #endregion
        }

        /// <summary>
        /// Copies a person's stored details onto the buddy item; it returns without changes for an
        /// empty id, a null item, or a person the repository does not know.
        /// </summary>
        internal static void SyncBuddyInfoFromSqlite(Guid personId, BuddyItem buddyItem)
        {
            if (personId == Guid.Empty || buddyItem == null)
            {
                return;
            }
            var person = PersonDirectory.PersonRepository.GetPerson(personId);
            if (person != null)
            {
                //同步完成后将数据保存至远程内存
                buddyItem.Address = person.Address;
                buddyItem.Age = person.Age;
                buddyItem.Birthday = person.Birthday;
                buddyItem.Breast = person.Breast;
                buddyItem.City = person.City;
                buddyItem.CompanyID = person.CompanyID;
                buddyItem.CreateTime = person.CreateTime;
                buddyItem.EduGrade = person.EduGrade;
                buddyItem.Face = person.Face;
                buddyItem.IdCard = person.IdCard;
                buddyItem.Like = person.Like;
                buddyItem.LoginName = person.LoginName;
                buddyItem.Mail = person.Mail;
                buddyItem.Mobile = person.Mobile;
                buddyItem.MSN = person.MSN;
                // Display name precedence is remark name, then person name, then login name; for
                // example, a null RemarkName and an empty Name leave Name equal to LoginName.
                buddyItem.Name = !string.IsNullOrEmpty(buddyItem.RemarkName)
                    ? buddyItem.RemarkName : !string.IsNullOrEmpty(person.Name)
                    ? person.Name : person.LoginName;
                buddyItem.PersonLevel = person.PersonLevel;
                buddyItem.Province = person.Province;
                buddyItem.QQ = person.QQ;
                buddyItem.RealName = person.RealName;
                buddyItem.Sex = person.Sex;
                buddyItem.Status = person.Status;
                buddyItem.Tel = person.Tel;
                buddyItem.UpdateCount = person.UpdateCount;
                buddyItem.UseTime = person.UseTime;
                buddyItem.Settings = person.Settings;
                // The person's current UpdateCount is handed back to the repository together with
                // the id, after all fields have been copied.
                PersonDirectory.PersonRepository.AddOrUpdatePerson(personId, person.UpdateCount);
            }
        }
        /// <summary>
        /// 请求指定用户的好友分组
        /// </summary>
        /// <param name="personId"></param>
        internal static void RequestBuddyCategoryIds(Guid personId)
        {
            // This only starts the request; the ids arrive later through
            // GetBuddyCategoryIdsSuccessed and OnBuddyCategoryIdsReceived, so that handler must
            // already be subscribed.
            BuddyBiz.BeginBuddyCategoryIdsByPersonId(personId);
        }

        /// <summary>
        /// 保存好友分组到从内存& 硬盘，并同步好友列表信息
        /// </summary>
        /// <param name="newCategory"></param>
        internal static void SaveBuddyCategory(BuddyCategory newCategory)
        {
            // A null category or one with an empty id is ignored completely, so nothing is written
            // to disk or memory.
            if (newCategory == null || newCategory.BuddyCategoryId == Guid.Empty)
            {
                return;
            }
            //保存至硬盘
            DBAccessBLL.BuddyCategoryDAL.AddOrUpdate(newCategory);
            //从内存选择对应的实体
            var buddyCategoryItem = AppState.GetBuddyCategories()[newCategory.BuddyCategoryId];
            // A null lookup means the category is not yet in memory, so it is created here before
            // its fields are filled.
            if (buddyCategoryItem == null)
            {
                buddyCategoryItem = new BuddyCategoryItem { BuddyCategoryId = newCategory.BuddyCategoryId };
                // Only on first insertion does the category whose name equals the localized
                // default name go to index 0; every other category is appended at the end.
                if (newCategory.CategoryName == ResLoader.GetStringFormStringResources("Buddy_DefaultCategoryName"))
                {
                    AppState.GetBuddyCategories().Insert(0, buddyCategoryItem);
                }
                else
                {
                    AppState.GetBuddyCategories().Add(buddyCategoryItem);
                }
            }
            //实体转换
            buddyCategoryItem.BuddyCategoryName = newCategory.CategoryName;
            buddyCategoryItem.OrderId = newCategory.OrderId;
            buddyCategoryItem.UpdateCount = newCategory.UpdateCount;
            // The old buddies are dropped so the server's list replaces them; when BuddyIds is
            // blank the category is left with no buddies.
            buddyCategoryItem.BuddyList.Clear();
            if (string.IsNullOrWhiteSpace(newCategory.BuddyIds))
            {
                return;
            }
            var jaBuddy = JsonHelper.ConvertStrToJson<JArray>(newCategory.BuddyIds);
            if (jaBuddy != null)
            {
                Guid personId;
                string remarkName;
                BuddyItem buddyNew;
                foreach (JObject jt in jaBuddy)
                {
                    personId = TypeParseHelper.StrToGuid(jt.Get<string>(DbColumns.PersonID));
                    remarkName = jt.Get<string>(DbColumns.THIRD_PARTY_REMARK_NAME);
                    //实体转换
                    buddyNew = new BuddyItem { ID = personId, RemarkName = remarkName };
                    ;
                    //为避免冲突，临时保存好友昵称
                    var index = -1;
                    // The list was cleared above, so a match can only be an earlier entry of this
                    // same array; a repeated person keeps one entry with the last remark name.
                    index = buddyCategoryItem.BuddyList.IndexOf(buddyNew);
                    //新好友
                    if (index == -1)
                    {
                        buddyCategoryItem.BuddyList.Add(buddyNew);
                    }
                    else
                    {
                        buddyCategoryItem.BuddyList[index].RemarkName = remarkName;
                    }
                    //保存至远程内存
                    SyncBuddyInfoFromSqlite(personId, buddyNew);
                }

                jaBuddy.Clear();
                jaBuddy = null;
            }
        }

        /// <summary>
        /// 删除指定分组
        /// </summary>
        /// <param name="gID"></param>
        private static void DeleteBuddyCategory(Guid gID)
        {
            //从硬盘删除
            var result = DBAccessBLL.BuddyCategoryDAL.Delete(gID);
            //从内存仓库删除
            if (result == 1)
            {
                // Memory is changed only when Delete reports exactly one affected row; otherwise
                // the category stays in memory.
                AppState.GetBuddyCategories().Remove(gID);
            }
        }

        /// <summary>
        /// 比较两个分组结果集，返回分组的改动状况
        /// </summary>
        /// <param name="descList"></param>
        private static void OnBuddyCategoryIdsReceived(List<KeyValue> descList)
        {
            // A null or empty reply empties the memory list but deletes nothing from the local
            // database.
            if (descList != null && descList.Count > 0)
            {
                // Memory categories are reduced to BuddyCategoryId and UpdateCount pairs so they
                // can be compared with the server's pairs.
                var srcList = CollectionHelper.ReBuildList<BuddyCategoryItem>(AppState.GetBuddyCategories(), "BuddyCategoryId", "UpdateCount");
                List<Guid> newIds = null;
                List<Guid> changedIds = null;
                List<Guid> removedIds = null;
                CollectionHelper.Compare(srcList, descList, ref newIds, ref changedIds, ref removedIds);
                foreach (var id in removedIds)
                {
                    DeleteBuddyCategory(id);
                }
                foreach (var id in newIds)
                {
                    // New and changed categories are fetched the same way, with the same -1
                    // argument; each reply reaches SaveBuddyCategory through
                    // OnBuddyCategoryReceived.
                    InformationBiz.BeginGetBuddyCategoryByUpdateCount(id, -1);
                }
                foreach (var id in changedIds)
                {
                    InformationBiz.BeginGetBuddyCategoryByUpdateCount(id, -1);
                }
            }
            else
            {
                AppState.GetBuddyCategories().Clear();
            }
        }

        private static void OnBuddyCategoryReceived(BuddyCategory buddyCategory)
        {
            // Every fetched category goes through the same null and empty-id checks as a direct
            // SaveBuddyCategory call.
            SaveBuddyCategory(buddyCategory);
        }
    }
}
