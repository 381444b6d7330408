/*
 * Builds a static table of the four user-facing strings that the launcher's failure dialog needs.
 * The language is picked from the current thread's culture name.
 */
using System.Collections.Generic;

namespace LWLauncher
{
    class Locale
    {
        /// <summary>
        /// Stays null until Init runs. Program calls Init only just before it shows the dialog, so
        /// reading this any earlier throws.
        /// </summary>
        public static Dictionary<string, string> dict;

        public static void Init()
        {
            // Each call replaces the whole table, so calling Init more than once is harmless.
            dict = new Dictionary<string, string>();
            // Matching is exact on the full culture name. For example, "zh-TW", "ja" or "ru-UA"
            // matches none of the branches and falls through to English.
            var locale = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
            if (locale == "zh-CN")
            {
                dict["text_start_failed"] = "启动失败：";
                dict["text_file_not_found"] = "找不到文件";
                dict["text_repair"] = "修复";
                dict["text_exit"] = "退出";
            }
            else if (locale == "zh-HK")
            {
                dict["text_start_failed"] = "啟動失敗：";
                dict["text_file_not_found"] = "找不到文件";
                dict["text_repair"] = "修復";
                dict["text_exit"] = "退出";
            }
            else if (locale == "ja-JP")
            {
                dict["text_start_failed"] = "起動失敗しました: ";
                dict["text_file_not_found"] = "ファイルが見つかりません";
                dict["text_repair"] = "修復";
                dict["text_exit"] = "終了";
            }
            else if (locale == "ru-RU")
            {
                dict["text_start_failed"] = "Ошибка запуска: ";
                dict["text_file_not_found"] = "Файл не найден";
                dict["text_repair"] = "Ремонт";
                dict["text_exit"] = "Выход";
            }
            else
            {
                // Fallback branch. Every branch sets the same four keys, so the dictionary lookups
                // in Program never miss.
                dict["text_start_failed"] = "Start failed: ";
                dict["text_file_not_found"] = "File not found";
                dict["text_repair"] = "Repair";
                dict["text_exit"] = "Exit";
            }
        }
    }
}
