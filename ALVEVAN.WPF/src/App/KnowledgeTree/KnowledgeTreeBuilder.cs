/*
 * Keeps six in-memory lists (person and company categories, questions and answers), each filled
 * lazily from its local database table, and keeps them in step with the server.
 * RefreshPersonCounts or RefreshCompanyCounts starts requests for id and stamp lists. The key
 * handlers compare those lists with the cache, request each listed new or changed entry, and
 * delete the rest from the database. The item handlers then put each arriving entry into its list
 * and its table, but only while the handlers are attached between SubscribeRemoteEvents and
 * UnsubscribeRemoteEvents. BuildPersonTree and BuildCompanyTree turn the lists into a category,
 * question, answer tree whose nodes carry their entity in Tag, which FindTreeItem, RemoveTreeItem
 * and FilterTree then rely on.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ALVEVAN.Business.Local;
using ALVEVAN.Business.Remote;
using ALVEVAN.Controls;
using ALVEVAN.Entity.Server.Qa;
using ALVEVAN.Helper;
using Newtonsoft.Json;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Linq;
using ALVEVAN.DBAccess.IDAL;

namespace App.KnowledgeTree
{
    /// <summary>
    /// 问答管理类
    /// </summary>
    internal class KnowledgeTreeBuilder
    {
        /// <summary>
        /// 注册事件
        /// </summary>
        internal static void SubscribeRemoteEvents()
        {
            // Each call adds one more delegate to every event, so a second call without
            // UnsubscribeRemoteEvents in between makes each handler run twice per reply.
            KnowledgeBiz.GetPersonQuestionCateIdAndUpdateCountSuccessed += OnPersonQuestionCateKeysReceived;
            KnowledgeBiz.GetPersonQuestionCateItemSuccessed += OnPersonQuestionCateReceived;
            KnowledgeBiz.GetPersonQuestionIdAndUpdateCountSuccessed += OnPersonQuestionKeysReceived;
            KnowledgeBiz.GetPersonQuestionItemSuccessed += OnPersonQuestionReceived;
            KnowledgeBiz.GetPersonAnswerIdAndUpdateCountSuccessed += OnPersonAnswerKeysReceived;
            KnowledgeBiz.GetPersonAnswerItemSuccessed += OnPersonAnswerReceived;

            KnowledgeBiz.GetCompanyQuestionCateIdAndUpdateCountSuccessed += OnCompanyQuestionCateKeysReceived;
            KnowledgeBiz.GetCompanyQuestionCateItemSuccessed += OnCompanyQuestionCateReceived;
            KnowledgeBiz.GetCompanyQuestionIdAndUpdateCountSuccessed += OnCompanyQuestionKeysReceived;
            KnowledgeBiz.GetCompanyQuestionItemSuccessed += OnCompanyQuestionReceived;
            KnowledgeBiz.GetCompanyAnswerIdAndUpdateCountSuccessed += OnCompanyAnswerKeysReceived;
            KnowledgeBiz.GetCompanyAnswerItemSuccessed += OnCompanyAnswerReceived;
        }

        /// <summary>
        /// 取消注册事件
        /// </summary>
        internal static void UnsubscribeRemoteEvents()
        {
            // Removes the same twelve delegates added above; removing a delegate that is not
            // attached leaves the event unchanged.
            KnowledgeBiz.GetPersonQuestionCateIdAndUpdateCountSuccessed -= OnPersonQuestionCateKeysReceived;
            KnowledgeBiz.GetPersonQuestionCateItemSuccessed -= OnPersonQuestionCateReceived;
            KnowledgeBiz.GetPersonQuestionIdAndUpdateCountSuccessed -= OnPersonQuestionKeysReceived;
            KnowledgeBiz.GetPersonQuestionItemSuccessed -= OnPersonQuestionReceived;
            KnowledgeBiz.GetPersonAnswerIdAndUpdateCountSuccessed -= OnPersonAnswerKeysReceived;
            KnowledgeBiz.GetPersonAnswerItemSuccessed -= OnPersonAnswerReceived;

            KnowledgeBiz.GetCompanyQuestionCateIdAndUpdateCountSuccessed -= OnCompanyQuestionCateKeysReceived;
            KnowledgeBiz.GetCompanyQuestionCateItemSuccessed -= OnCompanyQuestionCateReceived;
            KnowledgeBiz.GetCompanyQuestionIdAndUpdateCountSuccessed -= OnCompanyQuestionKeysReceived;
            KnowledgeBiz.GetCompanyQuestionItemSuccessed -= OnCompanyQuestionReceived;
            KnowledgeBiz.GetCompanyAnswerIdAndUpdateCountSuccessed -= OnCompanyAnswerKeysReceived;
            KnowledgeBiz.GetCompanyAnswerItemSuccessed -= OnCompanyAnswerReceived;
        }

        /// <summary>
        /// 是否存在问答数据
        /// </summary>
        internal static bool HasCachedItems()
        {
            // Each getter reloads its list from the database when it is empty, so a false result
            // can cost six table reads; the || stops at the first non-empty list, e.g. when
            // company categories exist none of the other five getters runs.
            return GetCompanyQuestionCates().Count > 0 || GetCompanyQuestions().Count > 0 || GetCompanyAnswers().Count > 0 || GetPersonQuestionCates().Count > 0 || GetPersonQuestions().Count > 0 || GetPersonAnswers().Count > 0;
        }

        #region 接替事件

        #region 个人问题分类

        /// <summary>
        /// 问答条目列表
        /// </summary>
        private static void OnPersonQuestionCateKeysReceived(List<KeyValue> descList)
        {
            // The id and stamp properties are named by strings, so renaming PersonQuestionCateId
            // or UpdatedDate on the entity is not caught by the compiler here.
            var keyList = CollectionHelper.ReBuildList(GetPersonQuestionCates(), "PersonQuestionCateId", "UpdatedDate");
            List<Guid> needDownloadList = null;
            List<Guid> needUpdateList = null;
            List<Guid> needDeleteList = null;
            // Compare must assign a list to each out parameter, even an empty one, because the
            // loops below enumerate all three without a null check.
            CollectionHelper.Compare(keyList, descList, out needDownloadList, out needUpdateList, out needDeleteList);
            // New and changed ids are handled alike: each is requested on its own, and the reply
            // is stored by OnPersonQuestionCateReceived.
            foreach (var value in needDownloadList)
            {
                KnowledgeBiz.BeginGetPersonQuestionCateItem(value);
            }
            foreach (var value in needUpdateList)
            {
                KnowledgeBiz.BeginGetPersonQuestionCateItem(value);
            }
            // Ids in the delete list are removed from the local table and the cached list.
            foreach (var id in needDeleteList)
            {
                DBAccessBLL.PersonQuestionCateDAL.Delete(id);
                GetPersonQuestionCates().RemoveAll(item => item.PersonQuestionCateId == id);
            }
        }

        /// <summary>
        /// 问答条目
        /// </summary>
        private static void OnPersonQuestionCateReceived(PersonQuestionCate e)
        {
            // Remove goes through the entity's Equals, so an old copy is dropped only when Equals
            // matches it; the received entry is then appended, which moves an updated category to
            // the end of the list and so to the end of the tree built from it.
            GetPersonQuestionCates().Remove(e);
            GetPersonQuestionCates().Add(e);
            // The table is written after the list, so if this write fails the list already holds
            // the new entry.
            DBAccessBLL.PersonQuestionCateDAL.AddOrUpdate(e);
        }

        #endregion 个人问题分类

        #region 个人问题

        /// <summary>
        /// 问答条目列表
        /// </summary>
        private static void OnPersonQuestionKeysReceived(List<KeyValue> descList)
        {
            // Same flow as for categories, keyed on PersonQuestionId; each requested id comes back
            // through OnPersonQuestionReceived.
            var keyList = CollectionHelper.ReBuildList(GetPersonQuestions(), "PersonQuestionId", "UpdatedDate");
            List<Guid> needDownloadList = null;
            List<Guid> needUpdateList = null;
            List<Guid> needDeleteList = null;
            CollectionHelper.Compare(keyList, descList, out needDownloadList, out needUpdateList, out needDeleteList);
            foreach (var value in needDownloadList)
            {
                KnowledgeBiz.BeginGetPersonQuestionItem(value);
            }
            foreach (var value in needUpdateList)
            {
                KnowledgeBiz.BeginGetPersonQuestionItem(value);
            }
            foreach (var id in needDeleteList)
            {
                DBAccessBLL.PersonQuestionDAL.Delete(id);
                GetPersonQuestions().RemoveAll(item => item.PersonQuestionId == id);
            }
        }

        /// <summary>
        /// 问答条目
        /// </summary>
        private static void OnPersonQuestionReceived(PersonQuestion e)
        {
            // Nodes of a tree already built keep their old Tag and header; only a rebuild picks up
            // the replaced question.
            GetPersonQuestions().Remove(e);
            GetPersonQuestions().Add(e);
            DBAccessBLL.PersonQuestionDAL.AddOrUpdate(e);
        }

        #endregion 个人问题

        #region 个人问题回答

        /// <summary>
        /// 问答条目列表
        /// </summary>
        private static void OnPersonAnswerKeysReceived(List<KeyValue> descList)
        {
            // Answers use the same comparison, keyed on PersonAnswerId and fetched through
            // BeginGetPersonAnswerItem.
            var keyList = CollectionHelper.ReBuildList(GetPersonAnswers(), "PersonAnswerId", "UpdatedDate");
            List<Guid> needDownloadList = null;
            List<Guid> needUpdateList = null;
            List<Guid> needDeleteList = null;
            CollectionHelper.Compare(keyList, descList, out needDownloadList, out needUpdateList, out needDeleteList);
            foreach (var value in needDownloadList)
            {
                KnowledgeBiz.BeginGetPersonAnswerItem(value);
            }
            foreach (var value in needUpdateList)
            {
                KnowledgeBiz.BeginGetPersonAnswerItem(value);
            }
            foreach (var id in needDeleteList)
            {
                DBAccessBLL.PersonAnswerDAL.Delete(id);
                GetPersonAnswers().RemoveAll(item => item.PersonAnswerId == id);
            }
        }

        /// <summary>
        /// 问答条目
        /// </summary>
        private static void OnPersonAnswerReceived(PersonAnswer e)
        {
            // Same replace-then-append step as for questions, followed by the table write.
            GetPersonAnswers().Remove(e);
            GetPersonAnswers().Add(e);
            DBAccessBLL.PersonAnswerDAL.AddOrUpdate(e);
        }

        #endregion 个人问题回答

        #region 单位问题分类

        /// <summary>
        /// 问答条目列表
        /// </summary>
        private static void OnCompanyQuestionCateKeysReceived(List<KeyValue> descList)
        {
            // Company categories use the same flow, keyed on CompanyQuestionCateId, with replies
            // stored by OnCompanyQuestionCateReceived.
            var keyList = CollectionHelper.ReBuildList(GetCompanyQuestionCates(), "CompanyQuestionCateId", "UpdatedDate");
            List<Guid> needDownloadList = null;
            List<Guid> needUpdateList = null;
            List<Guid> needDeleteList = null;
            CollectionHelper.Compare(keyList, descList, out needDownloadList, out needUpdateList, out needDeleteList);
            foreach (var value in needDownloadList)
            {
                KnowledgeBiz.BeginGetCompanyQuestionCateItem(value);
            }
            foreach (var value in needUpdateList)
            {
                KnowledgeBiz.BeginGetCompanyQuestionCateItem(value);
            }
            foreach (var id in needDeleteList)
            {
                DBAccessBLL.CompanyQuestionCateDAL.Delete(id);
                GetCompanyQuestionCates().RemoveAll(item => item.CompanyQuestionCateId == id);
            }
        }

        /// <summary>
        /// 问答条目
        /// </summary>
        private static void OnCompanyQuestionCateReceived(CompanyQuestionCate e)
        {
            // As with person categories, an updated company category ends up last in the list and
            // so last among the tree's top-level nodes.
            GetCompanyQuestionCates().Remove(e);
            GetCompanyQuestionCates().Add(e);
            DBAccessBLL.CompanyQuestionCateDAL.AddOrUpdate(e);
        }

        #endregion 单位问题分类

        #region 单位问题

        /// <summary>
        /// 问答条目列表
        /// </summary>
        private static void OnCompanyQuestionKeysReceived(List<KeyValue> descList)
        {
            // Same flow for company questions, keyed on CompanyQuestionId.
            var keyList = CollectionHelper.ReBuildList(GetCompanyQuestions(), "CompanyQuestionId", "UpdatedDate");
            List<Guid> needDownloadList = null;
            List<Guid> needUpdateList = null;
            List<Guid> needDeleteList = null;
            CollectionHelper.Compare(keyList, descList, out needDownloadList, out needUpdateList, out needDeleteList);
            foreach (var value in needDownloadList)
            {
                KnowledgeBiz.BeginGetCompanyQuestionItem(value);
            }
            foreach (var value in needUpdateList)
            {
                KnowledgeBiz.BeginGetCompanyQuestionItem(value);
            }
            foreach (var id in needDeleteList)
            {
                DBAccessBLL.CompanyQuestionDAL.Delete(id);
                GetCompanyQuestions().RemoveAll(item => item.CompanyQuestionId == id);
            }
        }

        /// <summary>
        /// 问答条目
        /// </summary>
        private static void OnCompanyQuestionReceived(CompanyQuestion e)
        {
            // Replaces or appends the question; existing tree nodes keep the old object in Tag.
            GetCompanyQuestions().Remove(e);
            GetCompanyQuestions().Add(e);
            DBAccessBLL.CompanyQuestionDAL.AddOrUpdate(e);
        }

        #endregion 单位问题

        #region 单位问题回答

        /// <summary>
        /// 问答条目列表
        /// </summary>
        private static void OnCompanyAnswerKeysReceived(List<KeyValue> descList)
        {
            // Same flow for company answers, keyed on CompanyAnswerId.
            var keyList = CollectionHelper.ReBuildList(GetCompanyAnswers(), "CompanyAnswerId", "UpdatedDate");
            List<Guid> needDownloadList = null;
            List<Guid> needUpdateList = null;
            List<Guid> needDeleteList = null;
            CollectionHelper.Compare(keyList, descList, out needDownloadList, out needUpdateList, out needDeleteList);
            foreach (var value in needDownloadList)
            {
                KnowledgeBiz.BeginGetCompanyAnswerItem(value);
            }
            foreach (var value in needUpdateList)
            {
                KnowledgeBiz.BeginGetCompanyAnswerItem(value);
            }
            foreach (var id in needDeleteList)
            {
                DBAccessBLL.CompanyAnswerDAL.Delete(id);
                GetCompanyAnswers().RemoveAll(item => item.CompanyAnswerId == id);
            }
        }

        /// <summary>
        /// 问答条目
        /// </summary>
        private static void OnCompanyAnswerReceived(CompanyAnswer e)
        {
            // Same replace-then-append step, then the table write.
            GetCompanyAnswers().Remove(e);
            GetCompanyAnswers().Add(e);
            DBAccessBLL.CompanyAnswerDAL.AddOrUpdate(e);
        }

        #endregion 单位问题回答

        #endregion 接替事件

        #region 动作方法
        /// <summary>
        /// 获取单位问题分类-所使用到的单位问题和单位问题的回答
        /// </summary>
        internal static void RefreshCompanyCounts(Guid companyQuestionCateId)
        {
            // These calls only start the requests; the replies reach this class through the events
            // wired in SubscribeRemoteEvents, so without that call they are never cached here. The
            // same category id goes to all three, and no request waits for another's reply.
            KnowledgeBiz.BeginGetCompanyQuestionCateIdAndUpdateCount(companyQuestionCateId);
            KnowledgeBiz.BeginGetCompanyQuestionIdAndUpdateCount(companyQuestionCateId);
            KnowledgeBiz.BeginGetCompanyAnswerIdAndUpdateCount(companyQuestionCateId);
        }

        /// <summary>
        /// 获取个人问题分类-所使用到的个人问题和个人问题的回答
        /// </summary>
        internal static void RefreshPersonCounts(Guid personQuestionCateId)
        {
            // Person counterpart of RefreshCompanyCounts, relying on the same subscribed handlers.
            KnowledgeBiz.BeginGetPersonQuestionCateIdAndUpdateCount(personQuestionCateId);
            KnowledgeBiz.BeginGetPersonQuestionIdAndUpdateCount(personQuestionCateId);
            KnowledgeBiz.BeginGetPersonAnswerIdAndUpdateCount(personQuestionCateId);
        }
        #endregion 动作方法

        #region 个人问题分类项

        /// <summary>
        /// Null until first read; GetPersonQuestionCates fills it from the table, and the item
        /// handlers then change it in place.
        /// </summary>
        private static List<PersonQuestionCate> personQuestionCates;
        /// <summary>
        /// 问答条目列表
        /// </summary>
        internal static List<PersonQuestionCate> GetPersonQuestionCates()
        {
            // An empty list counts as not loaded, so while the table holds no categories every
            // call queries the database again; once rows exist, the same list instance is returned
            // to every caller.
            if (personQuestionCates == null || personQuestionCates.Count == 0)
            {
                personQuestionCates = DBAccessBLL.PersonQuestionCateDAL.Select();
            }
            return personQuestionCates;
        }

        /// <summary>
        /// Replaces the cache outright; passing null or an empty list makes the next getter reload
        /// from the table.
        /// </summary>
        internal static void SetPersonQuestionCates(List<PersonQuestionCate> value)
        {
            personQuestionCates = value;
        }

        #endregion 个人问题分类项

        #region 个人问题项

        private static List<PersonQuestion> personQuestions;
        /// <summary>
        /// 问答条目列表
        /// </summary>
        internal static List<PersonQuestion> GetPersonQuestions()
        {
            // Same lazy load as for categories: reloads whenever the list is null or empty,
            // otherwise returns the shared instance.
            if (personQuestions == null || personQuestions.Count == 0)
            {
                personQuestions = DBAccessBLL.PersonQuestionDAL.Select();
            }
            return personQuestions;
        }

        /// <summary>
        /// Null or empty here makes the next GetPersonQuestions call read the table.
        /// </summary>
        internal static void SetPersonQuestions(List<PersonQuestion> value)
        {
            personQuestions = value;
        }

        #endregion 个人问题项

        #region 个人问题回答项

        private static List<PersonAnswer> personAnswers;
        /// <summary>
        /// 问答条目列表
        /// </summary>
        internal static List<PersonAnswer> GetPersonAnswers()
        {
            // Same lazy load; an empty answer table means a database read on every call.
            if (personAnswers == null || personAnswers.Count == 0)
            {
                personAnswers = DBAccessBLL.PersonAnswerDAL.Select();
            }
            return personAnswers;
        }

        internal static void SetPersonAnswers(List<PersonAnswer> value)
        {
            personAnswers = value;
        }

        #endregion 个人问题回答项

        /// <summary>
        /// 生成菜单树-个人问题
        /// </summary>
        internal static void BuildPersonTree(TreeView tree)
        {
            // Nodes are appended to whatever the tree already holds, so a caller rebuilding it
            // must clear it first. Categories keep list order; questions and answers are sorted by
            // OrderId, so questions with OrderId 2, 1, 3 appear as 1, 2, 3.
            foreach (var cate in GetPersonQuestionCates())
            {
                var cateTree = AddTreeItem(tree, cate);
                if (cateTree != null)
                {
                    // Each category scans the whole question list and each question scans the
                    // whole answer list; a question whose category id matches no cached category
                    // never appears in the tree.
                    var questionItems = GetPersonQuestions().Where(questionItem => questionItem.PersonQuestionCateId == cate.PersonQuestionCateId).OrderBy(e => e.OrderId);
                    if (questionItems != null)
                    {
                        foreach (var question in questionItems)
                        {
                            // The question node becomes the parent of its answers, which lets
                            // AddTreeItem use this node's header, the question text, in each
                            // answer's tooltip.
                            var questionTree = AddTreeItem(cateTree, question);

                            var answerItems = GetPersonAnswers().Where(answerItem => answerItem.PersonQuestionId == question.PersonQuestionId).OrderBy(e => e.OrderId);
                            if (answerItems != null)
                            {
                                foreach (var answer in answerItems)
                                {
                                    AddTreeItem(questionTree, answer);
                                }
                            }
                        }
                    }
                }
            }
        }

        #region 单位问题分类项

        private static List<CompanyQuestionCate> companyQuestionCates;
        /// <summary>
        /// 问答条目列表
        /// </summary>
        internal static List<CompanyQuestionCate> GetCompanyQuestionCates()
        {
            if (companyQuestionCates == null || companyQuestionCates.Count == 0)
            {
                companyQuestionCates = DBAccessBLL.CompanyQuestionCateDAL.Select();
            }
            return companyQuestionCates;
        }

        internal static void SetCompanyQuestionCates(List<CompanyQuestionCate> value)
        {
            companyQuestionCates = value;
        }

        #endregion 单位问题分类项

        #region 单位问题项

        private static List<CompanyQuestion> companyQuestions;
        /// <summary>
        /// 问答条目列表
        /// </summary>
        internal static List<CompanyQuestion> GetCompanyQuestions()
        {
            // Reloads company questions whenever the list is null or empty.
            if (companyQuestions == null || companyQuestions.Count == 0)
            {
                companyQuestions = DBAccessBLL.CompanyQuestionDAL.Select();
            }
            return companyQuestions;
        }

        internal static void SetCompanyQuestions(List<CompanyQuestion> value)
        {
            companyQuestions = value;
        }

        #endregion 单位问题项

        #region 单位问题回答项

        private static List<CompanyAnswer> companyAnswers;
        /// <summary>
        /// 问答条目列表
        /// </summary>
        internal static List<CompanyAnswer> GetCompanyAnswers()
        {
            // Reloads company answers whenever the list is null or empty.
            if (companyAnswers == null || companyAnswers.Count == 0)
            {
                companyAnswers = DBAccessBLL.CompanyAnswerDAL.Select();
            }
            return companyAnswers;
        }

        internal static void SetCompanyAnswers(List<CompanyAnswer> value)
        {
            companyAnswers = value;
        }
        #endregion 单位问题回答项

        /// <summary>
        /// 生成菜单树-单位问题
        /// </summary>
        internal static void BuildCompanyTree(TreeView tree)
        {
            // Same three-level build as BuildPersonTree, matching questions on
            // CompanyQuestionCateId and answers on CompanyQuestionId, again appending to existing
            // nodes.
            foreach (var cate in GetCompanyQuestionCates())
            {
                var cateTree = AddTreeItem(tree, cate);
                if (cateTree != null)
                {
                    var questionItems = GetCompanyQuestions().Where(questionItem => questionItem.CompanyQuestionCateId == cate.CompanyQuestionCateId).OrderBy(e => e.OrderId);
                    if (questionItems != null)
                    {
                        foreach (var question in questionItems)
                        {
                            var questionTree = AddTreeItem(cateTree, question);

                            var answerItems = GetCompanyAnswers().Where(answerItem => answerItem.CompanyQuestionId == question.CompanyQuestionId).OrderBy(e => e.OrderId);
                            if (answerItems != null)
                            {
                                foreach (var answer in answerItems)
                                {
                                    AddTreeItem(questionTree, answer);
                                }
                            }
                        }
                    }
                }
            }
        }

        #region 菜单树方法

        /// <summary>
        /// 设置菜单项
        /// </summary>
        internal static TreeViewItem AddTreeItem(ItemsControl tree, object item)
        {
            // Returns null and adds nothing when either argument is null; the tree builders check
            // only the category node for this.
            if (tree == null || item == null) return null;
            var treeItem = new TreeViewItem();
            // The branches test the entity types; an object of any other type still gets a node,
            // with no header or tooltip, carrying the object in Tag.
            if (item is PersonQuestionCate)
            {
                treeItem.Header = (item as PersonQuestionCate).Name;
            }
            else if (item is PersonQuestion)
            {
                var question = item as PersonQuestion;
                treeItem.Header = question.Content;
                // Question nodes show the text as header and a balloon tooltip pairing that text
                // with a keyword line; the transparent background and border leave only the
                // balloon visible, placed above the node and shifted 30 units right.
                treeItem.ToolTip = new ToolTip
                {
                    Content = new BalloonBigTip(question.Content, "关键字：" + question.Keyword),
                    Background = Brushes.Transparent,
                    BorderBrush = Brushes.Transparent,
                    Placement = PlacementMode.Top,
                    HorizontalOffset = 30,
                    VerticalOffset = 0
                };
            }
            else if (item is PersonAnswer)
            {
                treeItem.Header = (item as PersonAnswer).Content;
                // The answer's tooltip title is the parent's header, so an answer gets a tooltip
                // only when added under a TreeViewItem; one added straight to a TreeView has none.
                if (tree is TreeViewItem)
                {
                    var headerItem = tree as TreeViewItem;
                    treeItem.ToolTip = new ToolTip
                    {
                        Content = new BalloonBigTip(headerItem.Header.ToString(), (item as PersonAnswer).Content),
                        Background = Brushes.Transparent,
                        BorderBrush = Brushes.Transparent,
                        Placement = PlacementMode.Top,
                        HorizontalOffset = 30,
                        VerticalOffset = 0
                    };
                }
            }
            else if (item is CompanyQuestionCate)
            {
                treeItem.Header = (item as CompanyQuestionCate).Name;
            }
            else if (item is CompanyQuestion)
            {
                var question = item as CompanyQuestion;
                treeItem.Header = question.Content;
                // Company questions get the same balloon tooltip as person questions.
                treeItem.ToolTip = new ToolTip
                {
                    Content = new BalloonBigTip(question.Content, "关键字：" + question.Keyword),
                    Background = Brushes.Transparent,
                    BorderBrush = Brushes.Transparent,
                    Placement = PlacementMode.Top,
                    HorizontalOffset = 30,
                    VerticalOffset = 0
                };
            }
            else if (item is CompanyAnswer)
            {
                treeItem.Header = (item as CompanyAnswer).Content;
                // As for person answers, the tooltip exists only under a TreeViewItem parent.
                if (tree is TreeViewItem)
                {
                    var headerItem = tree as TreeViewItem;
                    treeItem.ToolTip = new ToolTip
                    {
                        Content = new BalloonBigTip(headerItem.Header.ToString(), (item as CompanyAnswer).Content),
                        Background = Brushes.Transparent,
                        BorderBrush = Brushes.Transparent,
                        Placement = PlacementMode.Top,
                        HorizontalOffset = 30,
                        VerticalOffset = 0
                    };
                }
            }
            // Tag keeps the entity itself; FindTreeItem compares its id and FilterTreeItem reads
            // its keywords.
            treeItem.Tag = item;
            tree.Items.Add(treeItem);
            return treeItem;
        }

        /// <summary>
        /// 查找菜单项
        /// </summary>
        internal static ItemsControl FindTreeItem(ItemsControl tree, object item)
        {
            // Searches depth first in item order and returns the first node whose Tag has the same
            // entity type and id as item; an equal id on a different type never matches. Returns
            // null when nothing matches or either argument is null.
            if (tree == null || item == null) return null;
            foreach (var child in tree.Items)
            {
                //Control类型
                if (child is TreeViewItem)
                {
                    var childItem = child as TreeViewItem;
                    if (childItem.Tag is PersonQuestionCate && item is PersonQuestionCate)
                    {
                        var oldItem = childItem.Tag as PersonQuestionCate;
                        var newItem = item as PersonQuestionCate;
                        if (oldItem.PersonQuestionCateId == newItem.PersonQuestionCateId) return childItem;
                    }
                    else if (childItem.Tag is PersonQuestion && item is PersonQuestion)
                    {
                        var oldItem = childItem.Tag as PersonQuestion;
                        var newItem = item as PersonQuestion;
                        if (oldItem.PersonQuestionId == newItem.PersonQuestionId) return childItem;
                    }
                    else if (childItem.Tag is PersonAnswer && item is PersonAnswer)
                    {
                        var oldItem = childItem.Tag as PersonAnswer;
                        var newItem = item as PersonAnswer;
                        if (oldItem.PersonAnswerId == newItem.PersonAnswerId) return childItem;
                    }
                    else if (childItem.Tag is CompanyQuestionCate && item is CompanyQuestionCate)
                    {
                        var oldItem = childItem.Tag as CompanyQuestionCate;
                        var newItem = item as CompanyQuestionCate;
                        if (oldItem.CompanyQuestionCateId == newItem.CompanyQuestionCateId) return childItem;
                    }
                    else if (childItem.Tag is CompanyQuestion && item is CompanyQuestion)
                    {
                        var oldItem = childItem.Tag as CompanyQuestion;
                        var newItem = item as CompanyQuestion;
                        if (oldItem.CompanyQuestionId == newItem.CompanyQuestionId) return childItem;
                    }
                    else if (childItem.Tag is CompanyAnswer && item is CompanyAnswer)
                    {
                        var oldItem = childItem.Tag as CompanyAnswer;
                        var newItem = item as CompanyAnswer;
                        if (oldItem.CompanyAnswerId == newItem.CompanyAnswerId) return childItem;
                    }
                    // Children are searched whenever this node did not return, since answers sit
                    // under questions under categories.
                    if (childItem.HasItems)
                    {
                        var foundItem = FindTreeItem(childItem, item);
                        if (foundItem != null) return foundItem;
                    }
                }
            }
            return null;
        }


        /// <summary>
        /// 删除菜单项
        /// </summary>
        internal static bool RemoveTreeItem(ItemsControl tree, TreeViewItem headerTreeItem)
        {
            // Matches by reference, not by id, so the node must be one taken from this tree, such
            // as a FindTreeItem result.
            var isDeleted = false;
            if (tree == null || headerTreeItem == null) return isDeleted;
            for (var i = 0; i < tree.Items.Count; i++)
            {
                var item = tree.Items[i];
                //Control类型
                if (item is TreeViewItem)
                {
                    var child = item as TreeViewItem;
                    if (child == headerTreeItem)
                    {
                        // Only the first occurrence is removed, and the loop stops at once so the
                        // changed Items collection is not indexed further.
                        tree.Items.Remove(child);
                        isDeleted = true;
                        break;
                    }
                    if (child.HasItems)
                    {
                        var hasDeleted = RemoveTreeItem(child, headerTreeItem);
                        // A removal found deeper is passed straight back up through every level as
                        // true.
                        if (hasDeleted) return hasDeleted;
                    }
                }
            }
            return isDeleted;
        }

        /// <summary>
        /// 搜索菜单项
        /// </summary>
        internal static void FilterTree(ItemsControl tree, string searchPattern, bool isKeyWordSearch = false)
        {
            // An empty or whitespace pattern runs the helper's expand-all and returns before any
            // visibility is set here.
            if (tree == null) return;
            //若搜索条件为空则还原状态
            if (string.IsNullOrWhiteSpace(searchPattern))
            {
                ItemsControlHelper.TreeViewExpandAll(tree);
                return;
            }
            // A leaf passed in directly is filtered itself; for anything with children only the
            // children are filtered, so the root's own visibility is not changed here.
            if (!tree.HasItems)
            {
                if (tree is TreeViewItem)
                {
                    FilterTreeItem(tree as TreeViewItem, searchPattern, isKeyWordSearch);
                }
            }
            else
            {
                // Each child is filtered in turn; FilterTreeItem calls back here for any child
                // with items, so the walk reaches every level.
                for (var i = 0; i < tree.Items.Count; i++)
                {
                    var item = tree.Items[i];
                    //Control类型
                    if (item is TreeViewItem)
                    {
                        FilterTreeItem(item as TreeViewItem, searchPattern, isKeyWordSearch);
                    }
                }
            }
        }

        private static void FilterTreeItem(TreeViewItem tree, string searchPattern, bool isKeyWordSearch = false)
        {
            // Children are filtered first, so when this node decides, each child's Visibility
            // already reflects the search.
            if (tree.HasItems)
                FilterTree(tree, searchPattern, isKeyWordSearch);
            //含关键字的收索项开启
            if (tree.Header.ToString().Contains(searchPattern) || searchPattern.Contains(tree.Header.ToString()))
            {
                // A node that matches itself stays visible even when all its children were
                // collapsed.
                tree.Visibility = Visibility.Visible;
                return;
            }
            //关键字搜索依据Tag里面的关键字进行查找，关键出处问题和问题的关键字
            if (isKeyWordSearch)
            {
                // Only question entries carry keywords; categories and answers fall through to the
                // child check.
                if (tree.Tag is CompanyQuestion)
                {
                    var tag = tree.Tag as CompanyQuestion;
                    if (!string.IsNullOrWhiteSpace(tag.Keyword))
                    {
                        // Keywords are split on commas without trimming, so "network, router"
                        // yields " router" with its leading space; each piece is matched two-way
                        // like the header, e.g. pattern "router box" contains "router" from
                        // "network,router".
                        foreach (var itemKeyword in tag.Keyword.Split(','))
                        {
                            if (itemKeyword.Contains(searchPattern) || searchPattern.Contains(itemKeyword))
                            {
                                tree.Visibility = Visibility.Visible;
                                return;
                            }
                        }
                    }
                }
                else if (tree.Tag is PersonQuestion)
                {
                    var tag = tree.Tag as PersonQuestion;
                    if (!string.IsNullOrWhiteSpace(tag.Keyword))
                    {
                        foreach (var itemKeyword in tag.Keyword.Split(','))
                        {
                            if (itemKeyword.Contains(searchPattern) || searchPattern.Contains(itemKeyword))
                            {
                                tree.Visibility = Visibility.Visible;
                                return;
                            }
                        }
                    }
                }
            }
            //假如子项设为可视则父项可设可视，假如子项都是不可视则父项设为不可视
            //搜索多种情况下，子项会优先于父项，所以不能仅按照子项是否含有相同字符串来判定子项和父项的可视性
            //而应该按照子项可视值来决定父项的可视性
            if (tree.HasItems)
            {
                // A node that did not match itself is still shown if any TreeViewItem child is
                // visible, e.g. a question whose text misses but one of whose answers matches.
                var visible = false;
                for (var i = 0; i < tree.Items.Count; i++)
                {
                    var subItem = tree.Items[i];
                    if ((subItem is TreeViewItem) && (subItem as TreeViewItem).Visibility == Visibility.Visible)
                    {
                        visible = true;
                        break;
                    }
                }
                if (visible)
                {
                    tree.Visibility = Visibility.Visible;
                    return;
                }
            }
            // Reached when neither the header, nor a keyword, nor any child made the node visible,
            // which includes every unmatched leaf.
            tree.Visibility = Visibility.Collapsed;
        }

        #endregion 菜单树方法
    }
}
