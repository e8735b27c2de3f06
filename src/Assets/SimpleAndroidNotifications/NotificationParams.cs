using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// Параметры оповещения
    /// </summary>
    public class NotificationParams
    {
        /// <summary>
        /// Id
        /// </summary>
        public int Id;

        /// <summary>
        /// Оповещение сработает через...
        /// </summary>
        public TimeSpan Delay;

        /// <summary>
        /// Титул
        /// </summary>
        public string Title;

        /// <summary>
        /// Сообщение
        /// </summary>
        public string Message;

        /// <summary>
        /// “Бегущая строка”. В Android 5 не используется
        /// </summary>
        public string Ticker;

        /// <summary>
        /// Используется системой Android для визуального отображения оповещения
        /// </summary>
        public NotificationIcon SmallIcon;

        /// <summary>
        /// Цвет иконки оповещения. Только на Android 5
        /// </summary>
        public Color SmallIconColor;

        /// <summary>
        /// Файл, добавляемый в res\drawable-* проекта (без расширения .png pngb)
        /// </summary>
        public string LargeIcon;

        /// <summary>
        /// Проиграть звук оповещения
        /// </summary>
        public bool Sound = true;

        /// <summary>
        /// Включить вибропередачу
        /// </summary>
        public bool Vibrate = true;

        /// <summary>
        /// Включить индикатор уведомлений (В Android 5 не используется)
        /// </summary>
        public bool Light = true;
    }
}
