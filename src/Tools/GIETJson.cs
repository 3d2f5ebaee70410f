/*
 * Saves the app-wide settings object as indented JSON in the program directory and loads it back
 * at startup. Writing serializes App.GIETSystemSet itself; reading builds a new SystemSet and
 * copies it into the existing global object. Both directions share one options instance, whose
 * nested converter stores colors as a single ARGB integer.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace OBDATEC
{
    /// <summary>
    /// 系统设置（App.GIETSystemSet）保存在程序目录下的 JSON 文件中
    /// </summary>
    public class GIETJson
    {
        /// <summary>
        /// 系统设置文件路径
        /// </summary>
        public string StrFilePath { get; set; } = AppDomain.CurrentDomain.BaseDirectory + "SystemSet.json";

        private readonly JsonSerializerOptions _options = new JsonSerializerOptions
        {
            WriteIndented = true,
            Converters = { new ColorArgbConverter() }
        };

        /// <summary>
        /// 写入系统设置文件
        /// </summary>
        public void WriteSystemSet()
        {
            try
            {
                File.WriteAllText(StrFilePath, JsonSerializer.Serialize(App.GIETSystemSet, _options));
            }
            catch (Exception ex)
            {
                // Errors are shown in a message box instead of thrown, so callers get no failure
                // signal.
                System.Windows.MessageBox.Show(ex.Message, "保存文件错误", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// 读出系统设置文件（启动时调用；文件不存在时保持默认值）
        /// </summary>
        public void ReadSystemSet()
        {
            try
            {
                if (!File.Exists(StrFilePath)) return;
                // Copying keeps the same global instance rather than replacing the reference; any
                // read or parse error is swallowed, leaving current values unchanged.
                App.GIETSystemSet.Copy(JsonSerializer.Deserialize<SystemSet>(File.ReadAllText(StrFilePath), _options));
            }
            catch
            {
            }
        }

        /// <summary>
        /// 颜色按 ARGB 整数保存
        /// </summary>
        private class ColorArgbConverter : JsonConverter<Color>
        {
            public override Color Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
            {
                // A token that is not a number makes GetInt32 throw, which ReadSystemSet swallows.
                return Color.FromArgb(reader.GetInt32());
            }

            public override void Write(Utf8JsonWriter writer, Color value, JsonSerializerOptions options)
            {
                // ToArgb is signed, so opaque red (0xFFFF0000) is written as -65536.
                writer.WriteNumberValue(value.ToArgb());
            }
        }
    }
}
