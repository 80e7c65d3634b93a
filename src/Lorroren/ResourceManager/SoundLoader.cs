/*
 * Gathers loaded sound assets into a dictionary keyed by file path, acting as a resource loader
 * for the sound category unless another category is passed in. The onStart hook creates the
 * dictionary. Each per-entry hook, for a WWW result or for raw bytes, wraps the result in a
 * ResourceContent, stores it and then calls finished. DetachResources hands the dictionary to the
 * caller and clears the field, so the caller then owns those contents and dispose no longer
 * touches them. Any contents still held at dispose are disposed before the base class cleans up.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;// ResourceContent.T 用
using Lorroren.ResourceManager;


namespace Lorroren.ResourceManager
{ // Abstract 派生
    
    
    /// <summary>
    /// サウンドアセット群のロード処理を抽象化した派生クラスです。
    /// </summary>
    public class SoundLoader : AbstractResourceLoader
    {
        
    
        /// <summary>
        /// このローダークラスで取り扱うことが可能なアセットのカテゴリ。
        /// </summary>
        public static readonly ResourceCategory DefaultCategory
            = ResourceCategoryEx.Sound;
    
        
        /// <summary>
        /// 既定値を使用するコンストラクタです。
        /// ローダーが関与する取得対象は空リストに初期化済みです。
        /// </summary>
        public SoundLoader()
            : base(DefaultCategory)
        {
        }
    
    
        /// <summary>
        /// 与えられたパスをリストに格納するコンストラクタです。
        /// パスは次のような形式で与えます。
        /// 　(XXXX.Sound)/sounds/foo.wav
        /// </summary>
        /// <param name="filePaths">取得対象のファイルパスリスト。</param>
        public SoundLoader(params string[] filePaths)
            : base(DefaultCategory, filePaths)
        {
        }
    
    
        /// <summary>
        /// 取得対象のファイルパスを指定済みのリストで構築するコンストラクタです。
        /// パスは次のような形式で与えます。
        /// 　(XXXX.Sound)/textures/foo.wav
        /// </summary>
        /// <param name="filePaths">取得対象のファイルパスリスト。</param>
        public SoundLoader(ICollection<string> filePaths)
            : base(DefaultCategory, filePaths)
        {
        }
    
    
        /// <summary>
        /// ローダーが取り扱うアセットのカテゴリを指定するコンストラクタです。
        /// </summary>
        /// <param name="category">ローダークラスで取り扱うカテゴリ。</param>
        public SoundLoader(ResourceCategory category)
            : base(category)
        {
        }
    
    
        /// <summary>
        /// ローダーが取り扱うアセットのカテゴリと取得対象のファイルパスを指定するコンストラクタです。
        /// パスは次のような形式で与えます。
        /// 　(XXXX.Sound)/textures/foo.wav
        /// </summary>
        /// <param name="category">取得対象のアセットカテゴリ。</param>
        /// <param name="filePaths">取得対象のファイルパスリスト。</param>
        public SoundLoader(ResourceCategory category, params string[] filePaths)
            : base(category, filePaths)
        {
        }
    
    
        /// <summary>
        /// ローダーが取り扱うアセットのカテゴリと取得対象のファイルパスを指定するコンストラクタです。
        /// パスは次のような形式で与えます。
        /// 　(XXXX.Sound)/textures/foo.wav
        /// </summary>
        /// <param name="category">取得対象のアセットカテゴリ。</param>
        /// <param name="filePaths">取得対象のファイルパスリスト。</param>
        public SoundLoader(ResourceCategory category, ICollection<string> filePaths)
            : base(category, filePaths)
        {
        }
        
    
        /// <summary>
        /// Holds the results by entry.FilePath. It is null before onStart, and null again after
        /// DetachResources or dispose. A second entry with the same FilePath replaces the earlier
        /// content in the map.
        /// </summary>
        Dictionary<string, ResourceContent> resources;
    
        /// <summary>
        /// 取得結果を保持しているコンテナへの参照を取り出します。
        /// ローダーの Start メソッドが呼ばれている必要があります。
        /// </summary>
        public IDictionary<string, ResourceContent> DetachResources()
        {
            // Before activation the field is still null, so this guard rejects the call instead of
            // returning null.
            if( !Activated )
                throw new InvalidOperationException( "ResourceLoader has not been started" );
    
            // The reference is cleared after it is copied, so a later dispose cannot dispose
            // contents the caller now owns, and later loads only log a warning.
            var result = resources;
            resources = null;
            return result;
        }
    
    
        protected override void onStart()
        {
            // LoadCount is only a capacity hint, and the dictionary still grows if more entries
            // arrive.
            resources = new Dictionary<string, ResourceContent>( LoadCount );
        }
    
        
        protected override void onLoadWWW( ResourceEntry entry, WWW www, Action finished )
        {
            // A null field here means DetachResources already ran, so the late result is dropped
            // with a warning instead of being stored.
            if( resources != null ) {
                resources[ entry.FilePath ] = new ResourceContent( www );
            } else {
                Debug.LogWarning( "[ResourceManager] ResourceLoader.Detach() is called before all resources has been loaded" );
            }
            // finished is called whether or not the result was stored, so a detached loader still
            // gets its completion signal.
            finished();
        }
    
        
        protected override void onLoadBytes( ResourceEntry entry, byte[] bytes, Action finished )
        {
            if( resources != null ) {
                // Unlike the WWW path, the byte path also records entry.Url alongside the data.
                resources[ entry.FilePath ] = new ResourceContent( bytes, entry.Url );
            } else {
                Debug.LogWarning( "[ResourceManager] ResourceLoader.Detach() is called before all resources has been loaded" );
            }
            // As in the WWW hook, completion is signalled in both branches.
            finished();
        }
    
        protected override void dispose()
        {
            // 途中取得リソースを破棄
            if( resources != null ) {
                // This disposes only the contents still held; after DetachResources the field is
                // null and this block is skipped.
                foreach( var resource in resources.Values ) {
                    resource.Dispose();
                }
                resources = null;
            }
            // Own contents are released first, and the base cleanup runs after them.
            base.dispose();
        }

    }
}
