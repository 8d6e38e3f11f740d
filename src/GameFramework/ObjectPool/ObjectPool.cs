using System;
using System.Collections.Generic;

namespace GameFramework.ObjectPool {
    /// <summary>
    /// 释放对象筛选函数委托。
    /// </summary>
    /// <typeparam name="T">对象池对象类型。</typeparam>
    /// <param name="candidateObjects">候选释放对象。</param>
    /// <param name="toReleaseCount">尝试释放对象数量。</param>
    /// <param name="expireTime">对象过期秒数。</param>
    /// <returns>经过筛选的可释放对象。</returns>
    public delegate LinkedList<T> ReleaseObjectFilterCallback<T>(LinkedList<T> candidateObjects, int toReleaseCount, DateTime expireTime) where T : ObjectBase;
}
