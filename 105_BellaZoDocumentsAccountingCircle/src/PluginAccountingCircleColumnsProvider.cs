/*
 * Supplies a document-name column for accounting circles from an in-memory cache that maps
 * accounting circle ids to document infos. Two dictionaries hold the shared state. One holds
 * document infos by id, and the other maps accounting circle ids to those infos. Lookups call
 * ManageCache, which clears and rebuilds both dictionaries when the links are empty, a requested
 * circle is missing, or the last build is older than the validity period. Init subscribes to link
 * creation and deletion so later changes update the cache without a full rebuild. Lookups,
 * rebuilds and removals lock on _cachedLinks itself, while the fill and clear helpers lock on
 * _lockHolder.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using MelnoFen.Kernel.Attributes;
using MelnoFen.Kernel.Classes;
using BellaZo.Base.Lib;
using BellaZo.Documents.Lib;
using BellaZo.MelnoFen.Lib;

namespace BellaZo.Documents.AccountingCircleColumnsProvider
{
    [ReportAccountingCircleColumn("DisplayNameColumnDocument",
        "GetDocumentName",
        ResourceType = typeof(Properties.Resources),
        Width = 200,
        DefaultContextFunctionRank = "documents-show",
        DocumentExportMethod = "ExportDocuments")]
    public sealed partial class PluginAccountingCircleColumnsProvider : Plugin, IPluginDocumentExportSupporter
    {
        /// <summary>
        /// The validity of the cache in milliseconds.
        /// </summary>
        private const int _CACHE_VALIDITY_MILLISECONDS = 600000;

        /// <summary>
        /// Key: IdDocumentInfo, Value: Document info.
        /// </summary>
        private readonly Dictionary<int, DocumentInfo> _cachedDocumentInfos = new Dictionary<int, DocumentInfo>();

        /// <summary>
        /// Key: IdAccountingCircle, Value: Document info.
        /// </summary>
        private readonly Dictionary<int, DocumentInfo> _cachedLinks = new Dictionary<int, DocumentInfo>();

        /// <summary>
        /// Guards the dictionaries in AddToCache, ClearCache, GetLastKnownIdDocumentInfo and
        /// IsAnyNewDocumentInfo; it is a separate monitor from the one taken on _cachedLinks.
        /// </summary>
        private readonly object _lockHolder = new object();

        /// <summary>
        /// Last reload of the cache.
        /// </summary>
        private DateTime _lastUpdate;

        [Requirement]
        public IPluginFacade PluginFacade { get; set; }

        [Requirement]
        public IPluginMdi PluginMdi { get; set; }

        [Requirement]
        public IPluginModelFacade PluginModelFacade { get; set; }

        /// <summary>
        /// Returns entries only for the circles the facade reports as linked to a document. Circles
        /// without a document are left out of the result.
        /// </summary>
        public Dictionary<AccountingCircle, DocumentInfo> GetDocumentInfos(
            AccountingCircle[] accountingCircles)
        {
            lock (_cachedLinks)
            {
                // The indexer relies on the ManageCache call inside the helper having rebuilt the
                // links so that every linked circle has an entry.
                return GetAccountingCirclesLinkedToDocumentManageCache(accountingCircles)
                    .ToDictionary(key => key, value => _cachedLinks[value.Id]);
            }
        }

        /// <summary>
        /// Called from ReportAccountingCircleColumnAttribute.
        /// </summary>
        public object GetDocumentName(AccountingCircle accountingCircle)
        {
            // Circles without a linked document return early and never touch the cache, so they
            // cannot trigger a rebuild.
            if (!PluginFacade.HasLinkedDocument(accountingCircle))
            {
                return string.Empty;
            }

            ManageCache(accountingCircle);

            var documentInfo = GetDocumentInfoFromCache(accountingCircle);

            // The entry can still be missing after a rebuild when the link's document info was not
            // among the loaded infos.
            return documentInfo == null ? string.Empty : documentInfo.Name;
        }

        public override void Init()
        {
            base.Init();

            // These handlers keep the cache in step with links created or deleted after the last
            // build.
            PluginModelFacade.ObserveCreated<AccountingCircleLink>(ObserveCreatedLinks);
            PluginModelFacade.ObserveDeleted<AccountingCircleLink>(ObserveDeletedLinks);
        }

        private void AddToCache(AccountingCircleLink[] links)
        {
            // Only document infos with an id above the highest cached id are fetched. For example,
            // with cached ids 1 to 40 and a new link to 42, infos with id greater than 40 are
            // loaded before mapping.
            if (IsAnyNewDocumentInfo(links))
            {
                AddToCache(
                    PluginFacade.GetDocumentInfosSimpleSynchronWhereIdGreaterThan(GetLastKnownIdDocumentInfo()));
            }

            lock (_lockHolder)
            {
                foreach (var accountingCircleLink in links)
                {
                    DocumentInfo documentInfo;
                    // Links whose document info is still unknown after the fetch are skipped.
                    if (_cachedDocumentInfos.TryGetValue(accountingCircleLink.IdDocumentInfo, out documentInfo))
                    {
                        // A circle maps to one document info, and a later link for the same circle
                        // overwrites the earlier one.
                        if (!_cachedLinks.ContainsKey(accountingCircleLink.IdAccountingCircle))
                        {
                            _cachedLinks.Add(accountingCircleLink.IdAccountingCircle, documentInfo);
                        }
                        else
                        {
                            _cachedLinks[accountingCircleLink.IdAccountingCircle] = documentInfo;
                        }
                    }
                }
            }
        }

        private void AddToCache(DocumentInfo[] documentInfos)
        {
            lock (_lockHolder)
            {
                foreach (var documentInfo in documentInfos.OrderBy(di => di.Id))
                {
                    // Existing entries are never replaced, so a duplicate id keeps the info
                    // already cached.
                    if (!_cachedDocumentInfos.ContainsKey(documentInfo.Id))
                    {
                        _cachedDocumentInfos.Add(documentInfo.Id, documentInfo);
                    }
                }
            }
        }

        private bool CacheExpired()
        {
            // 600000 ms is ten minutes. Before the first build, _lastUpdate is DateTime.MinValue,
            // so the cache counts as expired.
            return DateTime.Now.Subtract(_lastUpdate).TotalMilliseconds > _CACHE_VALIDITY_MILLISECONDS;
        }

        private void ClearCache()
        {
            lock (_lockHolder)
            {
                _cachedLinks.Clear();
                _cachedDocumentInfos.Clear();
            }
        }

        private void CreateCache()
        {
            var availableAccountingCirclesLinks = PluginModelFacade.GetAvailable<AccountingCircleLink>().ToArray();

            // Document infos must be loaded before the links, because AddToCache for links maps
            // only links whose info is already cached.
            AddToCache(PluginFacade.GetDocumentInfosSimpleSynchron());
            AddToCache(availableAccountingCirclesLinks);

            // The timestamp is set only after both dictionaries are filled, so the validity window
            // starts at the end of the build.
            _lastUpdate = DateTime.Now;
        }

        private async void CreateCacheAsync()
        {
            // Runs the rebuild on the thread pool while holding the lock on _cachedLinks, so
            // lookups wait until the rebuild completes. The caller is not blocked.
            await Task.Run(() =>
            {
                lock (_cachedLinks)
                {
                    CreateCache();
                }
            });
        }

        private IEnumerable<AccountingCircle> GetAccountingCirclesLinkedToDocumentManageCache(
            AccountingCircle[] accountingCircles)
        {
            var linkedAccountingCircles =
                PluginFacade.GetAccountingCirclesLinkedToDocument(accountingCircles).ToArray();

            // Only the linked circles are checked, so unlinked circles in the input cannot force a
            // rebuild.
            ManageCache(linkedAccountingCircles);
            return linkedAccountingCircles;
        }

        private DocumentInfo GetDocumentInfoFromCache(AccountingCircle accountingCircle)
        {
            lock (_cachedLinks)
            {
                DocumentInfo documentInfo;
                return _cachedLinks.TryGetValue(accountingCircle.Id, out documentInfo) ? documentInfo : null;
            }
        }

        private int GetLastKnownIdDocumentInfo()
        {
            lock (_lockHolder)
            {
                return _cachedDocumentInfos.Keys.Max();
            }
        }

        private bool IsAnyNewDocumentInfo(AccountingCircleLink[] links)
        {
            lock (_lockHolder)
            {
                return links.Any(li => !_cachedDocumentInfos.ContainsKey(li.IdDocumentInfo));
            }
        }

        private void ManageCache(AccountingCircle accountingCircle)
        {
            ManageCache(new[] { accountingCircle });
        }

        private void ManageCache(AccountingCircle[] accountingCircles)
        {
            lock (_cachedLinks)
            {
                // Any one condition triggers a full rebuild. For example, a request for circle 7
                // that has no entry rebuilds everything even if the cache is only a minute old.
                if (_cachedLinks.Count == 0 ||
                    accountingCircles.Any(circle => !_cachedLinks.ContainsKey(circle.Id)) ||
                    CacheExpired())
                {
                    ClearCache();
                    CreateCache();
                }
            }
        }

        private void ObserveCreatedLinks(object sender, TypedEnumerableEventArgs<AccountingCircleLink> e)
        {
            var links = e.Enumerable.ToArray();

            if (links.Any())
            {
                bool notInCache;
                lock (_lockHolder)
                {
                    // With no links cached, an incremental add has nothing to build on, so the
                    // whole cache is built in the background instead.
                    notInCache = _cachedLinks.None();
                }
                if (notInCache)
                {
                    CreateCacheAsync();
                    return;
                }

                AddToCache(links);
            }
        }

        private void ObserveDeletedLinks(object sender, TypedEnumerableEventArgs<AccountingCircleLink> e)
        {
            // Deletions are ignored while the cache is empty, because the next lookup rebuilds
            // from the current links.
            if (_cachedLinks.Any())
            {
                RemoveFromCache(e.Enumerable.ToArray());
            }
        }

        private void RemoveFromCache(AccountingCircleLink[] links)
        {
            lock (_cachedLinks)
            {
                // Removal is keyed by accounting circle id, so the mapping is dropped whichever
                // document the deleted link pointed to.
                foreach (var link in links.Where(l => _cachedLinks.ContainsKey(l.IdAccountingCircle)))
                {
                    _cachedLinks.Remove(link.IdAccountingCircle);
                }
            }
        }
    }
}
