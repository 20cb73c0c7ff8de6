using UnityEngine;
using System.Runtime.InteropServices;
using System.Text;

namespace RailSDK
{
    /// <summary>
    /// P/Invoke bindings for the native RailWarpper library. The EntryPoint strings must match the
    /// exported symbols exactly as spelled, while the C# method names may change. Ansi strings are
    /// marshalled through the system code page. StringBuilder outputs write into the builder's
    /// Capacity, so size it before calling.
    /// </summary>
    public class RailNativeEntryPoints
    {
        [DllImport("RailWarpper", EntryPoint = "Initial")]
        public static extern bool Initial();

        /**
		 * @brief 设置系统消息回调函数。
		 * @param[in] event_id 系统消息， 详见: ERailEventID
		 * @param[in] event_handler 回调事件句柄，详见：RailEvent
		 * @see ERailEventID
		 */
        [DllImport("RailWarpper", EntryPoint = "RailRegisterEvent")]
        public static extern void RailRegisterEvent(ERailEventID event_id, System.IntPtr event_handler);

		/**
		 * @brief 取消系统消息回调函数。
		 * @param[in] event_id 系统消息， 详见: ERailEventID
		 * @param[in] event_handler 回调事件句柄，详见：RailEvent
		 * @see ERailEventID
		 */
        [DllImport("RailWarpper", EntryPoint = "RailUnregisterEvent")]
        public static extern void RailUnregisterEvent(ERailEventID event_id,System.IntPtr event_handler);

		/**
		 * @brief 处理系统消息，回调函数将在该函数所在的线程内执行。
         * @note 等效函数 RailEventLoop。
		 * @see ERailEventID
		 * @see RailEvents
		 */
        [DllImport("RailWarpper", EntryPoint = "RailFireEvents")]
        public static extern void RailFireEvents();

        [DllImport("RailWarpper", EntryPoint = "RailFinalize")]
        public static extern void RailFinalize();
        /// <summary>
        /// The delegate passed here must stay referenced from managed code while the native wrapper
        /// lives. The marshalled function pointer does not keep it alive, and a collected delegate
        /// fails on the next callback. Pair each call with ReleaseRailEventWrapper.
        /// </summary>
        [DllImport("RailWarpper", EntryPoint = "NewRailEventWrapper")]      //创造RailEvent对象
        public static extern System.IntPtr NewRailEventWrapper(RailEventCallBack fun); 
        [DllImport("RailWarpper", EntryPoint = "ReleaseRailEventWrapper")]
        public static extern void ReleaseRailEventWrapper(System.IntPtr ptr);
        /// <summary>
        /// No release entry point exists for this handle, and RailPlayerForUnity.OnDestroy only
        /// forgets it.
        /// </summary>
        [DllImport("RailWarpper", EntryPoint = "GetRailPlayer")]
        public static extern System.IntPtr GetRailPlayer();

        /**
		 * @brief 查询玩家是否已经登录R.A.I.L.平台。
		 * @return true表示已经登录，false表示尚未登录。
		 * @return RAIL_API
		 */
        [DllImport("RailWarpper", EntryPoint = "IRailPlayer_AlreadyLoggedIn")]
        public static extern bool IRailPlayer_AlreadyLoggedIn(System.IntPtr instance_ptr);

        /**
		 * @brief 获得玩家的R.A.I.L. Id
		 * @return 玩家的R.A.I.L. Id。
		 * @return RAIL_API
		 */
        [DllImport("RailWarpper", EntryPoint = "IRailPlayer_GetRailID")]
        public static extern ulong IRailPlayer_GetRailID(System.IntPtr instance_ptr);
        
        /** 
         * @brief 获得玩家在平台上的昵称。
         * @param name 用于接收用户昵称的捕捉器。
         * @return ERailResult。
         */
        [DllImport("RailWarpper", EntryPoint = "IRailPlyaer_GetPlayerName",CharSet = CharSet.Ansi)]
        public static extern ERailResult IRailPlyaer_GetPlayerName(System.IntPtr instance_ptr,StringBuilder name);
        
        /**
         * @brief 创建IRailPlayerAchievement的接口
         * @player_rail_id: 玩家的R.A.I.L. ID.
         * @return 
         */
        [DllImport("RailWarpper", EntryPoint = "CreatePlayerAchievement")]
        public static extern System.IntPtr CreatePlayerAchievement(ulong player_rail_id);

        /** 
         * @brief 释放IRailPlayerAchievement指针的引用
         */
        [DllImport("RailWarpper", EntryPoint = "ReleasePlayerAchievement")]
        public static extern void ReleasePlayerAchievement(System.IntPtr instance_ptr);            
        
        /**
         * @brief 获取所有成就的名字
         * @param [out] names: 取出数据的名字存储的位置
         * @param [out] num: 传入名字存储数据的数组大小，取出实际存放数据的大小
         *              当传入num小于取出数据的大小时，num返回需要存储名字的数组大小
         */
        [DllImport("RailWarpper", EntryPoint = "GetAllAchievementsName",CharSet = CharSet.Ansi)]
        public static extern ERailResult GetAllAchievementsName(System.IntPtr instance_ptr,[In, Out]string[] names,ref uint num);

        /**
         * @brief 获取成就数量
         **/
        [DllImport("RailWarpper", EntryPoint = "GetAllAchievementsCount")]
        public static extern ERailResult GetAllAchievementsCount(System.IntPtr instance_ptr,ref uint num);
        
        /**
         * @brief 根据成就索引获取成就名字
         * @param [out] names: 取出数据的名字存储的位置
         **/
        [DllImport("RailWarpper", EntryPoint = "GetAchievementNameByIndex",CharSet = CharSet.Ansi)]
        public static extern ERailResult GetAchievementNameByIndex(System.IntPtr instance_ptr,uint num,StringBuilder name);

        /** 
         * @brief 拉取自己和指定用户的成就数据的异步操作，在该操作完成后，我们会得到对应平台抛出的回调
         * @note 每次异步操作完成后，平台都会抛出一个异步的请求。用户可以通过自己的内置消息系统进行数据处理
         *       如果你想要使用的是简易的数据收发操作，请直接调用RailFireEvents，这个RailFireEvents将直接
         *       接收平台发送的数据，并帮你构建内建个的结构体，该结构体目前放置于[bind.h]中。
         * @param [in] user_name: 用户的名字
         */
        [DllImport("RailWarpper", EntryPoint = "AsyncRequestAchievement",CharSet = CharSet.Ansi)]
        public static extern ERailResult AsyncRequestAchievement(System.IntPtr instance_ptr,string user_name);
        
        /** 
         * @brief 对自己的成就数据进行存储的异步操作，在该操作完成后，我们会得到对应平台抛出的回调
         * @note 每次异步操作完成后，平台都会抛出一个异步的请求。用户可以通过自己的内置消息系统进行数据处理
         *       如果你想要使用的是简易的数据收发操作，请直接调用RailFireEvents，这个RailFireEvents将直接
         *       接收平台发送的数据，并帮你构建内建个的结构体，该结构体目前放置于[bind.h]中。
         * @param [in] user_name: 用户的名字
         */
        [DllImport("RailWarpper", EntryPoint = "AsyncStoreAchievement",CharSet = CharSet.Ansi)]
        public static extern ERailResult AsyncStoreAchievement(System.IntPtr instance_ptr,string user_name);
        
        /** 
         * @brief 将指定名字的成就数据点亮
         * @param [in] name: 成就的名字
         */
        [DllImport("RailWarpper", EntryPoint = "MakeAchievement",CharSet = CharSet.Ansi)]
        public static extern ERailResult MakeAchievement(System.IntPtr instance_ptr,string name);
        
        /** 
         * @brief 刷新指定成就的成就进度的异步操作
         * @param [in] name the name of the achievement to indicate progress for.
         * @param [in] current_value the current value of the indicator for the given achievement.
         * @param [in] max_value the max value of the indicator for the given achievement.
         */
        [DllImport("RailWarpper", EntryPoint = "AsyncTriggerAchievementProgress",CharSet = CharSet.Ansi)]
        public static extern ERailResult AsyncTriggerAchievementProgress(System.IntPtr instance_ptr,string name,uint current_value,uint max_value,string user_name);

        /** 
         * @brief 查看指定名字的成就数据是否已经亮起
         * @param [in] name: 成就的名字
         */
        [DllImport("RailWarpper", EntryPoint = "HasAchieved",CharSet = CharSet.Ansi)]
        public static extern ERailResult HasAchieved(System.IntPtr instance_ptr,string name,ref bool achieved);

        /** 
         * @brief 获取指定成就的成就信息
         * @param [in] name：成就名。
         * @param [out] achievement_info：成就信息，玩家的Rail ID + 获取成就的时间
         */
        [DllImport("RailWarpper", EntryPoint = "GetAchievementInfo",CharSet = CharSet.Ansi)]
        public static extern ERailResult GetAchievementInfo(System.IntPtr instance_ptr,string name,StringBuilder achievement_info);

        /** 
         * @brief 取消指定名字的成就数据
         * @param [in] name: 成就的名字
         */
        [DllImport("RailWarpper", EntryPoint = "CancelAchievement",CharSet = CharSet.Ansi)]
        public static extern ERailResult CancelAchievement(System.IntPtr instance_ptr,string name);

        /** 
         * @brief 重置成就接口
         */
        [DllImport("RailWarpper", EntryPoint = "ResetAllAchievements",CharSet = CharSet.Ansi)]
        public static extern ERailResult ResetAllAchievements(System.IntPtr instance_ptr);

        /** 
         * @brief 创建IRailStorageHelper的接口
         */
        [DllImport("RailWarpper", EntryPoint = "GetRailStorageHelper")]
        public static extern System.IntPtr GetRailStorageHelper();

        /**
         * @brief 删除指定名字的游戏存档。
         * @return 操作结果，支持下列几种返回：<br/>
         *         ERR_FILE_NOT_EXIST - 文件不存在 <br/>
         *         ERR_FAILURE - 操作失败 <br/>
         */
        [DllImport("RailWarpper", EntryPoint = "RemoveFile",CharSet = CharSet.Ansi)]
        public static extern ERailResult RemoveFile(System.IntPtr instance_ptr,string name);

        /**
         * @brief 创建IRailplayerStats指针的引用
         * @player_rail_id: 玩家的R.A.I.L. ID.
         **/
        [DllImport("RailWarpper", EntryPoint = "CreatePlayerStats")]
        public static extern System.IntPtr CreatePlayerStats(ulong player_rail_id);

        /**
         * @brief 拉取自己和指定用户的统计信息的异步操作，在该操作完成后，我们会得到对应平台抛出的回调
         * @note 每次异步操作完成后，平台都会抛出一个异步的请求。用户可以通过自己的内置消息系统进行数据处理
         *       如果你想要使用的是简易的数据收发操作，请直接调用RailFireEvents，这个RailFireEvents将直接
         *       接收平台发送的数据，并帮你构建内建个的结构体，该结构体目前放置于[bind.h]中。
         * @param [in] user_name: 用户名
         **/
        [DllImport("RailWarpper", EntryPoint = "AsyncRequestStats",CharSet = CharSet.Ansi)]
        public static extern ERailResult AsyncRequestStats(System.IntPtr instance_ptr,string user_name);
        
        /**
         * @brief 获取指定名字的统计数据
         * 
         * @param [in] name: 名字 
         * @param [out] value: 统计的结果
         **/
        [DllImport("RailWarpper", EntryPoint = "GetStatValue",CharSet = CharSet.Ansi)]
        public static extern ERailResult GetStatValue(System.IntPtr instance_ptr,string name,ref int value);

        /**
         * @brief 设置指定名子的统计数据
         * 
         * @param [in] name: 名字 
         * @param [in] value: 所需要设置的统计的结果
         **/ 
        [DllImport("RailWarpper", EntryPoint = "SetStatValue",CharSet = CharSet.Ansi)]
        public static extern ERailResult SetStatValue(System.IntPtr instance_ptr,string name,int value);

        /**
         * @brief 将内存中指定名字的统计数据同步到服务器上。
         * @param [in[ user_name：用户名
         * 
         * @note 每次异步操作完成后，平台都会抛出一个异步的请求。用户可以通过自己的内置消息系统进行数据处理
         *       如果你想要使用的是简易的数据收发操作，请直接调用RailFireEvents，这个RailFireEvents将直接
         *       接收平台发送的数据，并帮你构建内建个的结构体，该结构体目前放置于[bind.h]中。
         **/
        [DllImport("RailWarpper", EntryPoint = "AsyncStoreStats",CharSet = CharSet.Ansi)]
        public static extern ERailResult AsyncStoreStats(System.IntPtr instance_ptr,string user_name);

        [DllImport("RailWarpper", EntryPoint = "ReleasePlayerStats")]
        public static extern void ReleasePlayerStats(System.IntPtr instance_ptr);
    }

    /// <summary>
    /// Managed wrappers hold one native handle each. GetIntPtr exposes that handle for entry points
    /// that have no wrapper.
    /// </summary>
    public abstract class IRailPlayerForUnity
    {
        abstract public System.IntPtr GetIntPtr();

        /**
		 * @brief 查询玩家是否已经登录R.A.I.L.平台。
		 * @return true表示已经登录，false表示尚未登录。
		 * @return RAIL_API
		 */
        abstract public bool AlreadyLoggedIn();

        /**
		 * @brief 获得玩家的R.A.I.L. Id
		 * @return 玩家的R.A.I.L. Id。
		 * @return RAIL_API
		 */
        abstract public ulong GetRailID();

        /**
		 * @brief 获得玩家在平台上的昵称。
         * @param name 用于接收用户昵称的捕捉器。
		 * @return ERailResult。
		 */
        abstract public ERailResult GetPlayerName(StringBuilder name);

        /**
		 * @brief 释放IRlaiPlayery指针的引用
		 */
        abstract public void OnDestroy();
    }

    public abstract class IRailPlayerAchievementForUnity
    {
        abstract public System.IntPtr GetIntPtr();
        
        /**
         * @brief 获取所有成就的名字
         * @param [out] names: 取出数据的名字存储的位置
         * @param [out] num: 传入名字存储数据的数组大小，取出实际存放数据的大小
         *              当传入num小于取出数据的大小时，num返回需要存储名字的数组大小
         */
        abstract public ERailResult GetAllAchievementsName([In, Out]string[] names, ref uint num);
        
        /** 
         * @brief 拉取自己和指定用户的成就数据的异步操作，在该操作完成后，我们会得到对应平台抛出的回调
         * @note 每次异步操作完成后，平台都会抛出一个异步的请求。用户可以通过自己的内置消息系统进行数据处理
         *       如果你想要使用的是简易的数据收发操作，请直接调用RailFireEvents，这个RailFireEvents将直接
         *       接收平台发送的数据，并帮你构建内建个的结构体，该结构体目前放置于[bind.h]中。
         * @param [in] user_name: 用户的名字
         */
        abstract public ERailResult AsyncRequestAchievement(string user_name);
        
        /** 
         * @brief 对自己的成就数据进行存储的异步操作，在该操作完成后，我们会得到对应平台抛出的回调
         * @note 每次异步操作完成后，平台都会抛出一个异步的请求。用户可以通过自己的内置消息系统进行数据处理
         *       如果你想要使用的是简易的数据收发操作，请直接调用RailFireEvents，这个RailFireEvents将直接
         *       接收平台发送的数据，并帮你构建内建个的结构体，该结构体目前放置于[bind.h]中。
         * @param [in] user_name: 用户的名字
         */
        abstract public ERailResult AsyncStoreAchievement(string user_name);
        
        /** 
         * @brief 刷新指定成就的成就进度的异步操作
         * @param [in] name the name of the achievement to indicate progress for.
         * @param [in] current_value the current value of the indicator for the given achievement.
         * @param [in] max_value the max value of the indicator for the given achievement.
         */
        abstract public ERailResult AsyncTriggerAchievementProgress(string name, uint current_value, uint max_value, string user_name);
        
        /** 
         * @brief 将指定名字的成就数据点亮
         * @param [in] name: 成就的名字
         */
        abstract public ERailResult MakeAchievement(string name);
        
        /** 
         * @brief 查看指定名字的成就数据是否已经亮起
         * @param [in] name: 成就的名字
         */
        abstract public ERailResult HasAchieved(string name, ref bool result);
        
        /** 
         * @brief 获取指定成就的成就信息
         * @param [in] name：成就名。
         * @param [out] achievement_info：成就信息，玩家的Rail ID + 获取成就的时间
         */
        abstract public ERailResult GetAchievementInfo(string name, StringBuilder achivement_info);
        
        /** 
         * @brief 取消指定名字的成就数据
         * @param [in] name: 成就的名字
         */
        abstract public ERailResult CancelAchievement(string name);

        /** 
         * @brief 重置成就接口
         */
        abstract public ERailResult ResetAllAchievements();

        /**
         * @brief 获取成就数量
         **/
        abstract public ERailResult GetAllAchievementsCount(ref uint num);
        
        /**
         * @brief 根据成就索引获取成就名字
         * @param [out] names: 取出数据的名字存储的位置
         **/
        abstract public ERailResult GetAchievementNameByIndex(uint index, StringBuilder name);

        /** 
         * @brief 释放IRailPlayerAchievement指针的引用
         */
        abstract public void OnDestroy();
    }

    public abstract class IRailStorageHelperForUnity
    {
        abstract public System.IntPtr GetIntPtr();

        /**
         * @brief 删除指定名字的游戏存档。
         * @return 操作结果，支持下列几种返回：<br/>
         *         ERR_FILE_NOT_EXIST - 文件不存在 <br/>
         *         ERR_FAILURE - 操作失败 <br/>
         */
        abstract public ERailResult RemoveFile(string name);
        
        /** 
         * @brief 释放IRailStorageHelper指针的引用
         */
        abstract public void OnDestroy();
    }

    public abstract class IRailStatsForUnity
    {
        abstract public System.IntPtr GetIntPtr();

        /**
         * @brief 拉取自己和指定用户的统计信息的异步操作，在该操作完成后，我们会得到对应平台抛出的回调
         * @note 每次异步操作完成后，平台都会抛出一个异步的请求。用户可以通过自己的内置消息系统进行数据处理
         *       如果你想要使用的是简易的数据收发操作，请直接调用RailFireEvents，这个RailFireEvents将直接
         *       接收平台发送的数据，并帮你构建内建个的结构体，该结构体目前放置于[bind.h]中。
         * @param [in] user_name: 用户名
         **/
        abstract public ERailResult AsyncRequestStats(string user_name);
        
        /**
         * @brief 获取指定名字的统计数据
         * 
         * @param [in] name: 名字 
         * @param [out] value: 统计的结果
         **/
        abstract public ERailResult GetStatValue(string name, ref int value);

        /**
         * @brief 设置指定名子的统计数据
         * 
         * @param [in] name: 名字 
         * @param [in] value: 所需要设置的统计的结果
         **/ 
        abstract public ERailResult SetStatValue(string name,int value);

        /**
         * @brief 将内存中指定名字的统计数据同步到服务器上。
         * @param [in[ user_name：用户名
         * 
         * @note 每次异步操作完成后，平台都会抛出一个异步的请求。用户可以通过自己的内置消息系统进行数据处理
         *       如果你想要使用的是简易的数据收发操作，请直接调用RailFireEvents，这个RailFireEvents将直接
         *       接收平台发送的数据，并帮你构建内建个的结构体，该结构体目前放置于[bind.h]中。
         **/
        abstract public ERailResult AsyncStoreStats(string user_name);
        
        /// <summary>
        /// In the concrete class, every later call throws through CheckIfValid.
        /// </summary>
        abstract public void OnDestroy();
    }

    /// <summary>
    /// RailPlayerForUnity is a wrapper for IRailPlayer. It exposed the API of IRailPlayer to Unity.
    /// </summary>
    public class RailPlayerForUnity : IRailPlayerForUnity
    {
        private System.IntPtr rail_player_;

        /// <summary>
        /// The pointer is stored as is. A zero pointer is accepted here and only fails on first
        /// use.
        /// </summary>
        public RailPlayerForUnity(System.IntPtr rail_player)
        {
            rail_player_ = rail_player;
        }

        public override System.IntPtr GetIntPtr() 
        {
            CheckIfValid();
            return rail_player_;
        }

        /// <summary>
        /// Guards every member against a zero handle, including after OnDestroy. It compares to
        /// zero only, so it cannot detect a handle freed on the native side.
        /// </summary>
        private void CheckIfValid()
        {
            if (rail_player_ == System.IntPtr.Zero)
            {
                throw new System.Exception("rail_player_ is null");
            }
        }

        public override bool AlreadyLoggedIn()
        {
            CheckIfValid();
            return RailNativeEntryPoints.IRailPlayer_AlreadyLoggedIn(rail_player_);
        }

        public override ulong GetRailID()
        {
            CheckIfValid();
            return RailNativeEntryPoints.IRailPlayer_GetRailID(rail_player_);
        }


        /// <summary>
        /// name must have enough Capacity for the nickname before the call, because the native code
        /// writes into its buffer.
        /// </summary>
        public override ERailResult GetPlayerName(StringBuilder name)
        {
            CheckIfValid();
            return RailNativeEntryPoints.IRailPlyaer_GetPlayerName(rail_player_, name);
        }

        /// <summary>
        /// Nothing is released on the native side. Later calls throw.
        /// </summary>
        public override void OnDestroy()
        {
            rail_player_ = System.IntPtr.Zero;
        }
    }


    /// <summary>
    /// OnDestroy passes the handle to ReleasePlayerAchievement, so wrap only a handle that nothing
    /// else releases.
    /// </summary>
    public class RailPlayerAchievementForUnity : IRailPlayerAchievementForUnity
    {
        private System.IntPtr rail_player_achievement_;
        public RailPlayerAchievementForUnity(System.IntPtr rail_player_achievement)
        {
            rail_player_achievement_ = rail_player_achievement;
        }

        public override System.IntPtr GetIntPtr()
        {
            CheckIfValid();
            return rail_player_achievement_;
        }

        private void CheckIfValid()
        {
            if (rail_player_achievement_ == System.IntPtr.Zero)
            {
                throw new System.Exception("rail_player_achievement_ is null");
            }
        }

        /// <summary>
        /// num goes in as names.Length. If that is too small, num comes back as the size needed, so
        /// resize and call again. [In, Out] copies the strings back into the caller's array.
        /// </summary>
        public override ERailResult GetAllAchievementsName([In, Out]string[] names, ref uint num)
        {
            CheckIfValid();
            return RailNativeEntryPoints.GetAllAchievementsName(rail_player_achievement_, names, ref num);
        }

        public override ERailResult GetAllAchievementsCount(ref uint num)
        {
            CheckIfValid();
            return RailNativeEntryPoints.GetAllAchievementsCount(rail_player_achievement_, ref num);
        }

        /// <summary>
        /// name needs its Capacity set before the call, for the same reason as GetPlayerName.
        /// </summary>
        public override ERailResult GetAchievementNameByIndex(uint index, StringBuilder name)
        {
            CheckIfValid();
            return RailNativeEntryPoints.GetAchievementNameByIndex(rail_player_achievement_, index, name);
        }

        public override ERailResult AsyncRequestAchievement(string user_name)
        {
            CheckIfValid();
            return RailNativeEntryPoints.AsyncRequestAchievement(rail_player_achievement_, user_name);
        }

        public override ERailResult AsyncStoreAchievement(string user_name)
        {
            CheckIfValid();
            return RailNativeEntryPoints.AsyncStoreAchievement(rail_player_achievement_, user_name);
        }

        public override ERailResult MakeAchievement(string name)
        {
            CheckIfValid();
            return RailNativeEntryPoints.MakeAchievement(rail_player_achievement_, name);
        }

        /// <summary>
        /// The returned result only reports whether the request was issued. Completion arrives as
        /// an event dispatched by RailFireEvents.
        /// </summary>
        public override ERailResult AsyncTriggerAchievementProgress(string name, uint current_value, uint max_value, string user_name)
        {
            CheckIfValid();
            return RailNativeEntryPoints.AsyncTriggerAchievementProgress(rail_player_achievement_, name, current_value, max_value, user_name);
        }

        /// <summary>
        /// result keeps the caller's value unless native code writes it, so check the returned
        /// ERailResult before using it.
        /// </summary>
        public override ERailResult HasAchieved(string name, ref bool result)
        {
            CheckIfValid();
            return RailNativeEntryPoints.HasAchieved(rail_player_achievement_, name, ref result);
        }

        public override ERailResult GetAchievementInfo(string name, StringBuilder achivement_info) 
        {
            CheckIfValid();
            return RailNativeEntryPoints.GetAchievementInfo(rail_player_achievement_, name, achivement_info);
        }

        public override ERailResult CancelAchievement(string name)
        {
            CheckIfValid();
            return RailNativeEntryPoints.CancelAchievement(rail_player_achievement_, name);
        }

        public override ERailResult ResetAllAchievements()
        {
            CheckIfValid();
            return RailNativeEntryPoints.ResetAllAchievements(rail_player_achievement_);
        }

        /// <summary>
        /// Releases at most once. Zeroing the field makes repeat calls do nothing and makes later
        /// API calls throw.
        /// </summary>
        public override void OnDestroy()
        {
            if (rail_player_achievement_ != System.IntPtr.Zero)
            {
                RailNativeEntryPoints.ReleasePlayerAchievement(rail_player_achievement_);
                rail_player_achievement_ = System.IntPtr.Zero;
            }
        }
    }

    public class RailStorageHelperForUnity : IRailStorageHelperForUnity
    {
        private System.IntPtr rail_storage_helper_;
        public RailStorageHelperForUnity(System.IntPtr rail_storage_helper)
        {
            rail_storage_helper_ = rail_storage_helper;
        }

        public override System.IntPtr GetIntPtr()
        {
            CheckIfValid();
            return rail_storage_helper_;
        }

        private void CheckIfValid()
        {
            if (rail_storage_helper_ == System.IntPtr.Zero)
            {
                throw new System.Exception("rail_storage_helper_ is null");
            }
        }

        public override ERailResult RemoveFile(string name)
        {
            CheckIfValid();
            return RailNativeEntryPoints.RemoveFile(rail_storage_helper_, name);
        }


        /// <summary>
        /// Only forgets the handle; no native release entry point is called for it.
        /// </summary>
        public override void OnDestroy()
        {
            if (rail_storage_helper_ != System.IntPtr.Zero)
            {
                rail_storage_helper_ = System.IntPtr.Zero;
            }
        }
    }

    public class RailStatForUnity : IRailStatsForUnity
    {
        private System.IntPtr rail_player_stats_;

        public RailStatForUnity(System.IntPtr rail_player_stats)
        {
            rail_player_stats_ = rail_player_stats;
        }

        public override System.IntPtr GetIntPtr()
        {
            CheckIfValid();
            return rail_player_stats_;
        }

        private void CheckIfValid()
        {
            if (rail_player_stats_ == System.IntPtr.Zero)
            {
                throw new System.Exception("rail_player_stats_ is null");
            }
        }

        public override ERailResult AsyncRequestStats(string user_name)
        {
            CheckIfValid();
            return RailNativeEntryPoints.AsyncRequestStats(rail_player_stats_, user_name);
        }

        /// <summary>
        /// value keeps the caller's value unless native code writes it, so check the returned
        /// ERailResult first.
        /// </summary>
        public override ERailResult GetStatValue(string name, ref int value)
        {
            CheckIfValid();
            return RailNativeEntryPoints.GetStatValue(rail_player_stats_, name, ref value);
        }

        /// <summary>
        /// This changes the in-memory value only. AsyncStoreStats is what syncs it to the server.
        /// </summary>
        public override ERailResult SetStatValue(string name,int value)
        {
            CheckIfValid();
            return RailNativeEntryPoints.SetStatValue(rail_player_stats_, name, value);
        }

        public override ERailResult AsyncStoreStats(string user_name)
        {
            CheckIfValid();
            return RailNativeEntryPoints.AsyncStoreStats(rail_player_stats_, user_name);
        }

        /// <summary>
        /// Releases at most once; afterwards every API call throws.
        /// </summary>
        public override void OnDestroy()
        {
            if (rail_player_stats_ != System.IntPtr.Zero)
            {
                RailNativeEntryPoints.ReleasePlayerStats(rail_player_stats_);
                rail_player_stats_ = System.IntPtr.Zero;
            }
        }
    }
}
