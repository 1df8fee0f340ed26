/*
 * Exposes localized strings through a single ContentControl instance. The static GetStringByKey
 * looks a key up in the strings resource manager under strings.Culture. The instance also carries
 * hello and start as string dependency properties, and reload copies the current resource values
 * into them.
 */
using System.Windows;
using System.Windows.Controls;
using justtest;

namespace GaltaVik.Resource.@string
{
    /// <summary>  
    /// 国际化资源转换类  
    /// </summary>  
    public class StringsWrap : ContentControl
    {
        //单件模式生成资源转换类  
        private static StringsWrap instance;

        /// <summary>
        /// Creates the instance on the first call and returns that same object afterwards; the
        /// constructor is private, so this is the only way to obtain one.
        /// </summary>
        public static StringsWrap GetInstance()
        {
            if (instance == null)
            {
                instance = new StringsWrap();
            }
            return instance;
        }

        private StringsWrap()
        {
        }

        public static string GetStringByKey(string key)
        {
            // A null key yields an empty string instead of reaching the resource manager.
            if (key == null)
                return "";
            return strings.ResourceManager.GetString(key, strings.Culture);
        }


        /// <summary>  
        /// 重新加载当前选中的语言资源文件  
        /// </summary>  
        public void reload()
        {
            hello = strings.hello;
            start = strings.start;
        }

        /// <summary>  
        /// 注册string型依赖属性  
        /// </summary>  
        /// <param name="propertyName">属性名称</param>  
        /// <returns>依赖属性</returns>  
        private static DependencyProperty registerStringProperty(string propertyName)
        {
            // A null name returns null instead of registering a property.
            if (propertyName == null)
                return null;
            return DependencyProperty.Register(propertyName, typeof(string), typeof(StringsWrap)
                , new PropertyMetadata(null, null));
        }

        /// <summary>  
        /// 以下为更换语言所需的string型属性和依赖属性  
        /// </summary>  
        public static DependencyProperty hello_Property = registerStringProperty("hello");

        public string hello

        {
            // The getter reads the resource class directly rather than the dependency property
            // value, so it follows strings.Culture at the moment of each read.
            get { return strings.hello; }
            set { SetValue(hello_Property, value); }
        }

        public static DependencyProperty start_Property = registerStringProperty("start");

        public string start

        {
            get { return strings.start; }
            set { SetValue(start_Property, value); }
        }
    }
}
