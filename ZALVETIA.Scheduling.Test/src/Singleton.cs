/*
 * Lazily creates one shared instance behind double-checked locking on a static lock object. The
 * instance holds one mutable string: SetA replaces it and Con writes it to the console. Every
 * caller of GetInstance gets the same object, so a value set through one reference shows through
 * all others.
 */
using System;

namespace ZALVETIA.Scheduling.Test
{
    public class Singleton
    {
        private static Singleton singleton = null;
        // 创建一个指静态方面的字段可以跟对象的索引作为对象的锁定
        private static readonly object syncObject = new object();
        /// <summary>
        /// Starts as "5", so Con prints 5 until SetA is called.
        /// </summary>
        string a = "5";

        private Singleton()
        {

        }
        public static Singleton GetInstance()
        {
            if (singleton == null)
            {
                lock (syncObject) // 如果有多个线程判断出对象为空的话（即上面步骤）， 
                // 通过lock同步进行创建对象
                {

                    if (singleton == null) // 再次判空是保证线程安全， 因为以防有些线程已经创建好了对象
                    {

                        singleton = new Singleton();
                    }
                }
            }
            return singleton;
        }
        public void Con()
        {
            Console.Write(a);
        }

        public void SetA(string aa)
        {
            a = aa;
        }
    }
}
