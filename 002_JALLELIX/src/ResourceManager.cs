/*
 * Caches Unity assets by string ID and group. Assets load either synchronously through Load or
 * through a queue that a long-running LoadProcess coroutine drains. IDs without '@' are Resources
 * paths with the extension stripped, 'bundle@asset' IDs load one asset through AssetBundleManager,
 * and IDs ending in '*' load every matching asset of a bundle. Finished loads enter loadedObjects
 * through AddObject, which IsDone, GetResource and GetResources read and Unload trims.
 * loadingCount, kept by LoadCoroutineScope, limits concurrent queued loads to MAX_LOADING_COUNT.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;

namespace JALLELIX
{
    public class ResourceManager : SingletonMonoBehaviour<ResourceManager>
    {

        //=✄ ----------------------------------------------------------------------------
        //=✄ consts
        //=✄ ----------------------------------------------------------------------------
        public const int MAX_LOADING_COUNT = 1;

        //=✄ ----------------------------------------------------------------------------
        //=✄ privates
        //=✄ ----------------------------------------------------------------------------
        int loadingCount = 0;
        /// <summary>
        /// Handle of the LoadProcess coroutine, kept so Reset can stop and restart it.
        /// </summary>
        UnityEngine.Coroutine LoadProcessCoroutine;
        /// <summary>
        /// IDs here are unique because AddObject skips an ID already present. Wildcard IDs are
        /// stored too, with a null asset, as completion markers.
        /// </summary>
        List<AssetHolder> loadedObjects = new List<AssetHolder>();
        /// <summary>
        /// Pending LoadAsync requests in arrival order.
        /// </summary>
        Queue<LoadRequest> loadRequests = new Queue<LoadRequest>();

        //=✄ ----------------------------------------------------------------------------

        public ResourceManager() { }

        public bool IsLoading
        {
            get
            {
                // Counts both running and still-queued loads, so this stays true until the queue
                // is empty and the last load has finished.
                if( loadingCount > 0 )
                {
                    return true;
                }
                if( loadRequests.Count > 0 )
                {
                    return true;
                }

                return false;
            }
        } // property IsLoading

        public int WaitingCount
        {
            get
            {
                return loadRequests.Count;
            }
        } // property WaitingCount
        //=✄ ----------------------------------------------------------------------------
        //=✄ Unity overrides
        //=✄ ----------------------------------------------------------------------------
        protected override void Awake()
        {
            base.Awake();
            if( InstanceCheckOnAwake() )
            {
                InstanceObjectOnAwake( gameObject );
            }
        }

        protected override void Start()
        {
            base.Start();
            // On this first call Reset only starts LoadProcess, because no coroutine handle exists
            // yet.
            Reset();
        }

        //=✄ ----------------------------------------------------------------------------
        //=✄ normals
        //=✄ ----------------------------------------------------------------------------
        public void Reset()
        {
            // When a loop is already running, it is stopped and the queue, the cache and the
            // loading counter are cleared before a new loop starts.
            if( LoadProcessCoroutine != null )
            {
                StopCoroutine( LoadProcessCoroutine );
                loadRequests.Clear();
                loadedObjects.Clear();
                loadingCount = 0;
            }
            LoadProcessCoroutine = StartCoroutine( LoadProcess() );
        } // method Reset

        IEnumerator LoadProcess()
        {
            while( true )
            {
                // StartCoroutine runs Load_Coroutine up to its first yield at once, and
                // LoadCoroutineScope raises loadingCount within that span. This condition
                // therefore already sees the new count, and with MAX_LOADING_COUNT at 1 only one
                // request is dequeued per free slot.
                while( loadRequests.Count > 0 && loadingCount < MAX_LOADING_COUNT )
                {
                    StartCoroutine( Load_Coroutine( loadRequests.Dequeue() ) );
                }
                yield return null;
            }
        } // method LoadProcess

        /// <summary>
        /// Checks the cache for the exact ID first, then loads from Resources and caches the asset
        /// under the original path, extension included. The '@' branch below does nothing, so
        /// bundle IDs return null unless already cached.
        /// </summary>
        public T Load<T>( string path, ResourceGroup group ) where T : Object
        {
            Object asset = null;

            //=✄ ----------------------------------------------------------------------------
            // まずはcacheされているか確認する
            //=✄ ----------------------------------------------------------------------------
            AssetHolder holder	= loadedObjects.FirstOrDefault( h => (h.ID == path) );
			if ( holder != null )
			{
                // The as T cast gives null when the cached asset has another type and for wildcard
                // markers, whose asset is null.
                return holder.Asset as T;
			}

            //=✄ ----------------------------------------------------------------------------
            // cacheに無い場合は、Resourcesから直接ロードする
            //=✄ ----------------------------------------------------------------------------
			
            if ( !path.Contains('@') )
            { 	//通常形式
                asset = Resources.Load<T>( RemoveExtension( path ) );
            }
            else
            { 	//AssetBundle
	
            }

            // A failed load is not cached, so a later call tries again.
            if ( asset != null )
            {
                AddObject( path, asset, group );
            }
            return asset as T;
         } // method Load

        public void LoadAsync<T>( string path, ResourceGroup group ) where T : Object
        {
            //cacheされていたら何もしない
            {
                AssetHolder	holder	= loadedObjects.FirstOrDefault( h => h.ID == path );
                if ( holder != null )
                {
                    return;
                }
            }
            
            //リクエストキューにあれば何もしない
            if( loadRequests.Any( e => e.ID == path ) )
            {
                return;
            }
            // T is recorded as the type passed to Resources.LoadAsync. A request for the same path
            // with another type is dropped by the checks above.
            loadRequests.Enqueue( new LoadRequest( path, group, typeof( T ) ) );

        } // method LoadAsync

        public bool IsDone( string id )
        {
            // For a wildcard ID this is also true, once LoadAll_Coroutine has added its marker
            // after all matching assets.
            return ( loadedObjects.Any( h => h.ID == id ) );
        } // method IsDone

        void UnloadSingle( string key )
        {
            var	holder	= loadedObjects.FirstOrDefault( h => h.ID == key );
			if ( holder != null )
			{	//リストから除外する
                // Only the cache entry is dropped, and nothing here calls a Unity unload API.
                loadedObjects.Remove( holder );
			}
		}

        //リソースの動的破棄
		//*	をつけた場合は、前方一致した場合に破棄する
		public void Unload( string path )
        {
            if ( !path.EndsWith( "*" ) )
            {
                UnloadSingle( path );
            }
            else
            {
                string filter	= path.TrimEnd( new char[]{ '*' } );
                loadedObjects.RemoveAll( h => h.ID.StartsWith( filter ) );
            }
        } // method Unload

        public void Unload( ResourceGroup group )
        {
            // Removes every cache entry of the group, whichever load path added it.
            loadedObjects.RemoveAll( h => h.Group == group );
        } // method Unload

        public T GetResource<T>( string path ) where T : Object
        {
            AssetHolder	holder	= loadedObjects.FirstOrDefault( h => h.ID == path );
            return ( holder != null ? holder.Asset as T : null );
        } // method GetResource

        public T[] GetResources<T>( string filter ) where T : Object
        {
            // Wildcard markers are excluded. Entries whose asset is not a T appear as null
            // elements rather than being skipped.
            return	loadedObjects.Where( h => !h.ID.EndsWith("*") && h.ID.StartsWith(filter) == true)
					.Select( h => h.Asset as T ).ToArray()
					;
        } // method GetResources

        IEnumerator Load_Coroutine( LoadRequest loadReq )
        {
            using ( new LoadCoroutineScope( this ) )
            {
                // A trailing '*' selects the multi-asset bundle load. The scope keeps loadingCount
                // raised until either load ends.
                if ( loadReq.ID.EndsWith( "*" ) )
                {
                    yield return LoadAll_Coroutine( loadReq );
                }
                else
                {
                    yield return LoadSingle_Coroutine( loadReq );
                }
            }
        } // method Load_Coroutine

        IEnumerator LoadSingle_Coroutine( LoadRequest loadReq )
        {
            //通常形式
			if ( !loadReq.ID.Contains('@') )
			{
                // The Resources request is polled once per frame. The result is added even if
                // request.asset is null, so IsDone turns true for a path that was not found.
                var	request	= Resources.LoadAsync( RemoveExtension(loadReq.ID), loadReq.ResourceType );
                while ( !request.isDone )
                {
                    yield return null;
                }
                AddObject( loadReq.ID, request.asset, loadReq.ResourceGroup );

			}
			else
			{	//AssetBundle
				using ( AssetBundleManager.LoadStatus loadStatus	= new AssetBundleManager.LoadStatus() )
				{
					// Example: "ui@icon" splits into bundle "ui" and asset "icon"; any text after
					// a second '@' is ignored.
					string[]	abName			= loadReq.ID.Split( new char[]{ '@' } );
					string		bundleName		= abName[0];
					string		targetAssetName	= abName[1];

					// AssetBundleManager.LoadAsync is called again each frame until it returns
					// true, and only then is loadStatus.assetBundle used.
					while ( !AssetBundleManager.LoadAsync( bundleName, loadStatus ) )
					{
						yield return null;
					}

					UnityEngine.AssetBundleRequest	request = loadStatus.assetBundle.LoadAssetAsync( targetAssetName );
					while ( !request.isDone )
					{
						yield return null;
					}
					AddObject( loadReq.ID, request.asset, loadReq.ResourceGroup );
				}
			}
        } // method LoadSingle_Coroutine

        /// <summary>
        /// Each asset is cached as "bundle@name", its name as given by GetAllAssetNames, and the
        /// wildcard ID is cached last with no asset, so IsDone finds it once all are loaded.
        /// </summary>
        IEnumerator LoadAll_Coroutine( LoadRequest loadReq )
        {
            string	filter	= loadReq.ID.TrimEnd( new char[]{ '*' } );
            using ( AssetBundleManager.LoadStatus loadStatus	= new AssetBundleManager.LoadStatus() )
            {
				string		bundleName		= AssetBundleManager.GetAssetBundleName( filter );
				while ( !AssetBundleManager.LoadAsync( bundleName, loadStatus ) )
				{
					yield return null;
				}
				
				string[]	bundleAssets	= loadStatus.assetBundle.GetAllAssetNames();
				// Each asset is tested in its full "bundle@name" form against the filter, so a
				// filter that names only the bundle and '@' keeps all of its assets.
				string[]	assetNames		= bundleAssets.Where( e => (bundleName + "@" + e).StartsWith(filter) ).ToArray();
				for ( int i = 0 ; i < assetNames.Length ; ++i )
				{
					string						assetName	= assetNames[i];
				
					// Assets load one at a time, and each is awaited before the next starts.
					UnityEngine.AssetBundleRequest	request		= loadStatus.assetBundle.LoadAssetAsync( assetName );
					while ( !request.isDone )
					{
						yield return null;
					}
				
					AddObject( bundleName + "@" + assetName, request.asset, loadReq.ResourceGroup );
				}
				AddObject( loadReq.ID, null, loadReq.ResourceGroup );
			}
        } // method LoadAll_Coroutine

        //=✄ ----------------------------------------------------------------------------
        /// リクエストキューで使用する要求情報
        class LoadRequest
        {
            public LoadRequest( string fileName, ResourceGroup group, System.Type type )
            {
                ID = fileName;
                ResourceType = type;

                this.ResourceGroup = group;
            } // constructor

            public string ID{ get; private set; }
            public System.Type ResourceType{ get; private set; }

            public ResourceGroup ResourceGroup { get; private set; }
        }

        class AssetHolder
        {
            public AssetHolder( string id, Object asset, ResourceGroup group )
            {
                ID = id;
                Asset = asset;
                Group = group;
            }

            public string ID;
            public Object Asset;
            public ResourceGroup Group;
        }

        class LoadCoroutineScope : System.IDisposable
        {
            ResourceManager target;
            public LoadCoroutineScope( ResourceManager _target )
            {
                target = _target;
                // The count rises in the constructor and falls in Dispose, so a using block around
                // a coroutine body counts that load as running until the body leaves the block.
                target.loadingCount++;
            }
            public void Dispose()
            {
                target.loadingCount--;
            }
        }
		
        //=✄ ----------------------------------------------------------------------------
        //=✄ normals
        //=✄ ----------------------------------------------------------------------------
        void AddObject( string id, Object asset, ResourceGroup group )
        {
            // The first entry for an ID wins, and later adds under the same ID are ignored, even
            // with a different asset or group.
            if ( !loadedObjects.Any( h => h.ID == id ) )
            {
                loadedObjects.Add( new AssetHolder( id, asset, group ) );
            }
        } // method AddObject

        // 拡張子を除いたパスを取得する
        string RemoveExtension( string path )
        {
            // Example: "Textures/foo.png" becomes "Textures" combined with "foo"; a path with no
            // folder gives just the file name.
            return Path.Combine( Path.GetDirectoryName( path ), Path.GetFileNameWithoutExtension( path ) );
        } // method RemoveExtension

    } // class ResourceManager
} // namespace
