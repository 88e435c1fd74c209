using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Dynamic;
using System.Collections;
using System.Collections.Generic;
using System.Drawing.Design;
using System.Linq;
using System.Reflection;
using System.Diagnostics;

namespace QuavaVex
{
	/// <summary>
	/// Помогает подключиться к PropertyGrid
	/// </summary>
	[DebuggerStepThrough]
    public sealed class DynamicObject : System.Dynamic.DynamicObject, ICustomTypeDescriptor, INotifyPropertyChanged
    {
        /// <summary>
        /// Счетчик чтения
        /// </summary>
        private static int read_count;

        /// <summary>
        /// Получить значение о существовании свойства в DynamicObject
        /// </summary>
        /// <param name="binder">Проверяемый в SetMember свойства</param>
        /// <param name="result">Возвращаемый результат</param>
        /// <returns>Возвращается значение проверки получения</returns>
        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            // Имя свойства
            string name = binder.Name;
            // Возвращается значение при получении
            return d_properties.TryGetValue(name, out result);
        }
		// Конец функции

        /// <summary>
        /// Попытка установки значения свойства DynamicObject
        /// </summary>
        /// <param name="binder">Устанавливаемое свойство</param>
        /// <param name="value">Устанавливаемое значение</param>
        /// <returns>Значение проверки установки</returns>
        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            // Имя свойства
            string name = binder.Name;
            // Сохранить свойство
            d_properties[name] = value;
            // Setting a member through dynamic raises PropertyChanged with an empty name. No
            // attribute list is made here; GetProperties adds one later.
            NotifyToRefreshAllProperties();
            // Вернуть признак успешного сохранения
            return true;
        }
		// Конец функции

        /// <summary>
        /// Получить кастомное имя объекта
        /// </summary>
        /// <returns>Возвращается имя компонента</returns>
        public string GetComponentName()
        {
            // Passing true makes TypeDescriptor use the default reflection-based lookup for this
            // type instead of asking this ICustomTypeDescriptor again, which would recurse. The
            // same holds for the other TypeDescriptor calls below.
            return TypeDescriptor.GetComponentName(this, true);
        }
		// Конец функции

        /// <summary>
        /// Получить событие по умолчанию
        /// </summary>
        /// <returns>Возвращаются атрибуты класса EventDescriptor</returns>
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }
		// Конец функции

        /// <summary>
        /// Получить список событий
        /// </summary>
        /// <param name="attributes">Атрибуты DynamicObject</param>
        /// <returns>Возвращается коллекция атрибутов</returns>
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }
		// Конец функции

        /// <summary>
        /// Список атрибутов
        /// </summary>
        /// <returns>Коллекция атрибутов</returns>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }
		// Конец функции

        /// <summary>
        /// Получить список атрибутов
        /// </summary>
        /// <returns>Коллекция атрибутов</returns>
        public List<Attribute> GetAttributes(string property_name)
        {
            // Null is returned when the property has no list. Otherwise the stored list itself is
            // returned, so changes the caller makes to it change the property's attributes.
            List<Attribute> attributes = null;
            if (d_attributes.ContainsKey(property_name))
                attributes = d_attributes[property_name];
            return attributes;
        }
		// Конец функции

        /// <summary>
        /// Добавление атрибута
        /// </summary>
        /// <param name="property_name">Имя свойства</param>
        /// <param name="attribute">Атрибут свойства</param>
        /// <returns>Статус выполнения</returns>
        public bool AddAttribute(string property_name, Attribute attribute)
        {
            bool ret = false;
            // TypeDescriptor.AddAttributes applies to the StringCollection type for the whole
            // application domain, not only to this object.
            TypeDescriptor.AddAttributes(typeof(System.Collections.Specialized.StringCollection), new Attribute[]
                                        {
                                            new EditorAttribute(
                                                "System.Windows.Forms.Design.StringCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
                                               typeof(UITypeEditor))
                                        }
                                        );
            return ret;
        }
		// Конец функции

        /// <summary>
        /// Получить свойство по умолчанию
        /// </summary>
        /// <returns>Дескриптор свойства</returns>
        public PropertyDescriptor GetDefaultProperty()
        {
            PropertyDescriptor descr = null;
            // An entry without an attribute list gets none, and a null value is described as an
            // object. Dictionary enumeration order is not guaranteed, so the first entry may not
            // be the first one added.
            if (d_properties.Count > 0)
            {
                // первый элемент
                var pair = d_properties.First();
                // его атрибуты
                var attrs = d_attributes.ContainsKey(pair.Key) ? d_attributes[pair.Key].ToArray() : new Attribute[0];
                descr = new DynamicPropertyDescriptor(this, pair.Key, pair.Value?.GetType() ?? typeof(object), attrs);
            }
            return descr;
        }
		// Конец функции

        /// <summary>
        /// Получить редактор
        /// </summary>
        /// <param name="editorBaseType">Тип редактора</param>
        /// <returns>Редактор</returns>
        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }
		// Конец функции

		/// <summary>
		/// Вернуть атрибуты в виде коллекции 
		/// </summary>
		/// <returns>Коллекция типа EventDescriptorCollection</returns>
        EventDescriptorCollection ICustomTypeDescriptor.GetEvents()
        {
			// Возвращает атрибуты в виде коллекции 
            return TypeDescriptor.GetEvents(this, true);
        }
		// Конец функции

        /// <summary>
        /// Получить конвертер DynamicObject
        /// </summary>
        /// <returns>Возвращается конвертер по умолчанию TypeConverter</returns>
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }
		// Конец функции

        /// <summary>
        /// Получить набор свойств DynamicObject
        /// </summary>
        /// <param name="attributes">Атрибуты DynamicObject</param>
        /// <returns>Возвращается коллекция свойств PropertyDescriptorCollection</returns>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // сигнал для выхода из цикла при невыполнении условия по атрибутам
            bool canLoop = true;
            // добавляемая пара атрибутов
            KeyValuePair<string, List<Attribute>> newAttrs = new KeyValuePair<string, List<Attribute>>();
            // Пустой набор свойств DynamicObject
            PropertyDescriptorCollection ret = null;
            // коллекция атрибутов больше коллекции свойств
            if (d_attributes.Count > d_properties.Count)
            {
                // Lists whose property has been removed are dropped first, so the counts below
                // compare only names that still exist.
                List<string> toDelete = new List<string>();
                // удаление пар с несуществующими свойствами
                foreach (var oldAttribute in d_attributes)
                {
                    if (!d_properties.Keys.Contains(oldAttribute.Key))
                        toDelete.Add(oldAttribute.Key);
                }
                // удаляем ключи
                foreach (var val in toDelete)
                    d_attributes.Remove(val);
            }

            // коллекций не равны
            if (d_attributes.Count < d_properties.Count)
            {   // счетчик чтения
                // This finds the index, in enumeration order, of the first property that has no
                // attribute list yet.
                int cnt = 0;
                // список имен вычитанных свойств
                List<string> propNames = new List<string>();

                // ищем первый ключ в таблице имен
                // не имеющий атрибутов
                // после добавления читаем следующий
                // т.е. от добавления к добавлению
                // читаем все ключи таблицы имен
                foreach (var val in d_properties)
                {

                    if (!d_attributes.Keys.Contains(val.Key))
                    {
                        // read_count is static, so this position is shared by all instances of the
                        // class.
                        read_count = cnt;
                        break;
                    }
                    else
                    {
                        cnt++;
                    }
                }
            }
            else if (d_attributes.Count == d_properties.Count && d_properties.Count > 0)
            {
                // Every property already has a list, so nothing is added on this call.
                read_count = d_attributes.Count - 1;
                canLoop = false;
            }
            else if (d_attributes.Count == d_properties.Count && d_properties.Count == 0)
            {
                canLoop = false;
            }

            // добавляем исслед элемент в таблицу атрибутов

            if (canLoop)
            {

                // Each call adds at most one list, for the property found above, built from the
                // attributes the caller passed. new List throws ArgumentNullException if
                // attributes is null, and this happens outside the try below.
                List<Attribute> attrs = new List<Attribute>(attributes);
                // найденное имя свойства
                string propName = d_properties.ElementAt(read_count).Key;

                // добавляем обратно
                newAttrs = new KeyValuePair<string, List<Attribute>>(propName, attrs);
                // добавляем
                d_attributes.Add(newAttrs);
                read_count++;
            }
            // A property with a null value is described as an object. An ArgumentNullException is
            // only written to the console, and null is returned.
            try
            {
                // запрашиваемый массив свойств
                PropertyDescriptor[] propDescrs = (from pr in d_properties
                                                   select new DynamicPropertyDescriptor(this, pr.Key, pr.Value?.GetType() ?? typeof(object),
                                                                                        d_attributes.ContainsKey(pr.Key) ? d_attributes[pr.Key].ToArray() : attributes)).ToArray();
                // преобразовывается в набор свойств
                ret = new PropertyDescriptorCollection(propDescrs);
            }
            catch (ArgumentNullException e)
            {
                System.Console.WriteLine("ArgumentNullException caught: " + e.Message);
            }
            // Возвращается список свойств
            return ret;
        }
		// Конец функции

        /// <summary>
        /// Получить набор свойств
        /// </summary>
        /// <returns>Возвращается набор свойств PropertyDescriptorCollection</returns>
        public PropertyDescriptorCollection GetProperties()
        {
            // A null value is described as an object. The descriptors get no attributes here, but
            // their Attributes property still reads the owner's table by name.
            Attribute[] attributes = { };
            // Возвращается известный набор свойств  из Dictionary
            PropertyDescriptor[] propDescrs = d_properties.Select(pair => new DynamicPropertyDescriptor(this, pair.Key, pair.Value?.GetType() ?? typeof(object), attributes)).ToArray();
            // Массив свойств
            return new PropertyDescriptorCollection(propDescrs);
        }
		// Конец функции

        /// <summary>
        /// Получить имя класса
        /// </summary>
        /// <returns>Возвращается имя класса</returns>
        public string GetClassName()
        {
			// имя класса
            return GetType().Name;
        }
		// Конец функции

        /// <summary>
        /// Добавление нового события для обработки
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
		// Конец функции

        /// <summary>
        /// Обработка события изменения свойства
        /// </summary>
        /// <param name="propertyName">Имя PropertyChangedEventArgs</param>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
				// Выходим
                return;
			// Передаем имя свойства в события при изменении
            PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
            // вызов события при изменении
			PropertyChanged(this, args);
        }
		// Конец функции

		/// <summary>
		/// Обновить все свойства
		/// </summary>
        private void NotifyToRefreshAllProperties()
        {
            // An empty property name tells INotifyPropertyChanged listeners that all properties
            // may have changed.
            OnPropertyChanged(string.Empty);
        }

		/// <summary>
		/// Получить владельца дескриптора свойства
		/// </summary>
		/// <param name="pd">Дескриптор свойства</param>
		/// <returns>Владелец свойства</returns>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            // All values are stored in this object, so it owns every descriptor.
            return this;
        }
		// Конец функции

        /// <summary>
        /// Содержит ли таблица поименованных значений свойство
        /// </summary>
        /// <param name="property_name">Имя свойства</param>
        /// <returns>true, если свойство уже есть, false если нет</returns>
        public bool HasProperty(string property_name)
        {
            return d_properties.ContainsKey(property_name);
        }
		// Конец функции

        /// <summary>
        /// Индексатор
        /// </summary>
        /// <param name="property_name">Имя свойства</param>
        /// <returns>Запрашиваемое свойство</returns>
        public object this[string property_name]
        {
            get
            {
                // Null is returned both for a missing name and for a stored null. HasProperty
                // tells the two apart.
                object o = null;
                if (d_properties.ContainsKey(property_name))
                    o = d_properties[property_name];
                return o;
            }
            set
            {
                // This adds the name if it is new or replaces its value, then notifies. No
                // attribute list is created.
                d_properties[property_name] = value;
                NotifyToRefreshAllProperties();
            }
        }
		// Конец функции

        /// <summary>
        /// Удаление свойства
        /// </summary>
        /// <param name="property_name">Имя свойства</param>
        public void Remove(string property_name)
        {
            // Существует ли такое свойство
            if (d_properties.ContainsKey(property_name))d_properties.Remove(property_name);
            // Существуют ли атрибуты свойства
            if (d_attributes.ContainsKey(property_name))d_attributes.Remove(property_name);
            // Listeners are notified even when the name was not present.
            NotifyToRefreshAllProperties();
        }
		// Конец функции

        /// <summary>
        /// Установить новое значение
        /// Свойство должно существовать в таблице свойств
        /// </summary>
        /// <param name="property_name">Имя свойства</param>
        /// <param name="new_value">Новое значение свойства</param>
        /// <returns>Выполнено ли назначение метода</returns>
        public bool SetValue(string property_name, object new_value)
        {    // Признак выполнения действия
            // Unlike the indexer, this never adds a name and raises no PropertyChanged.
            bool ret = false;
            if (d_properties.ContainsKey(property_name))
            {
                d_properties[property_name] = new_value;
                ret = true;
            }
            // Возвращается признак выполнения
            return ret;
        }
		// Конец функции

       /// <summary>
       /// Добавление в таблицу всех свойств объекта с префиксом имени его типа
       /// </summary>
       /// <param name="o">Объект, из свойств которого конструируем</param>
        public void Consume(object o)
        {
            // The type is recorded once per call, so consuming two objects of one type records it
            // twice. The second object's values replace the first's under the same keys.
            consumed.Add(o.GetType());
            // перебираем все свойства из объекта
            foreach (PropertyInfo p in o.GetType().GetProperties())
            {
                // Keys are "TypeName.PropertyName" with the short type name, for example
                // "BuilderTask.Version", so types with the same name in different namespaces share
                // keys. ReflectedType here is the runtime type of o. An attribute list already
                // stored for a key is kept. Indexer properties make GetValue throw, so o must not
                // have any.
                if (p != null)
                {
                    // нужная пара
                    string propName = "";
                    // значение свойства
                    object value = p.GetValue(o, null);
                    // Атрибуты на объявление свойства
                    object[] attrPropValue = p.GetCustomAttributes(true);
                    // атрибуты свойства
                    List<Attribute> newAttrs = new List<Attribute>();
                    // все атрибуты приводим к Attribute
                    foreach (object atr in attrPropValue)
                        newAttrs.Add((Attribute)atr);

                    // отраже объявления свойства
                    if (p.ReflectedType != null)
                       propName = string.Format("{0}.{1}", p.ReflectedType.Name, p.Name);
                    else
                       propName = p.Name;
                    // атрибуты по имени свойства
                    if (!d_attributes.ContainsKey(propName))
                       d_attributes[propName] = newAttrs;
                    // добавляется 
                    this[propName] = value;
                }
            }
        }
		// Конец функции

        /// <summary>
        /// Из таблицы выдергивается один объект по типу
        /// </summary>
        /// <param name="type">Тип извлекаемого объекта</param>
        /// <returns>Значение свойства</returns>
        public object Extract(Type type)
        {
            // A type consumed more than once, or never, gives null. The type needs a public
            // parameterless constructor for Activator.CreateInstance.
            object d = null;
            if (consumed.Where((t) => { return t == type; }).ToList().Count == 1)
            {
                // создаем объект по типу
                d = Activator.CreateInstance(type);
                // перебираем свойства
                foreach (KeyValuePair<string, object> pair in d_properties)
                {   // только свойства этого типа
                    // Only keys with the "TypeName." prefix belong to this type.
                    if (!pair.Key.StartsWith(type.Name + "."))
                        continue;
                    // имя свойства без префикса типа
                    string displayed = pair.Key.Substring(type.Name.Length + 1);
                    // объект данных для отображенного имени
                    PropertyInfo pr = type.GetProperty(displayed, BindingFlags.Public | BindingFlags.Instance);
                    // Names with no matching public property, or with no setter, are skipped.
                    // Values are assigned as stored, so reference-type values are shared with the
                    // table.
                    if (pr != null && pr.CanWrite)
                        // назначаем
                        pr.SetValue(d, pair.Value, null);
                }
            }
            return d;
        }

        /// <summary>
        /// Метод всех объектов суммы свойств
        /// </summary>
        /// <returns>Список объектов</returns>
        public List<object> ExtractAll()
        {
            // One new object is returned for each entry in consumed, in the order the objects were
            // consumed.
            List<object> toReturn = new List<object>();
            foreach (Type type in consumed)
            {
                // Создается объект по типу
                object d = Activator.CreateInstance(type);
                foreach (KeyValuePair<string, object> pair in d_properties)
                {
                    // типа в таблице совпал с прототипом класса
                    if (pair.Key.StartsWith(type.Name + "."))
                    {   // ПРЕФИКС!!!
                        // The "TypeName." prefix is cut off. For "BuilderTask.Version" this is
                        // Substring(12, 7), which gives "Version".
                        string displayed = pair.Key.Substring(type.Name.Length + 1, pair.Key.Length - type.Name.Length - 1);
                        PropertyInfo pr = type.GetProperty(displayed, BindingFlags.Public | BindingFlags.Instance);
                        if (pr != null && pr.CanWrite)
                            // назначаем свойство извлекаемому объекту
                            pr.SetValue(d, pair.Value, null);
                    }
                }
                // возвращаемый объект
                toReturn.Add(d);
            }
            return toReturn;
        }

        /// <summary>
        /// Метод сингла и извлечения объекта
        /// </summary>
        /// <typeparam name="T">Типа T</typeparam>
        /// <returns>Извлеченный объект</returns>
        public T Extract<T>()
        {
        	// возвращаемый объект
        	T toReturn = default(T);
            // default(T) is returned when T was never consumed. When T was consumed more than
            // once, each pass builds an equal object and the last one is kept.
            foreach (Type type in consumed)
            {
                if (type == typeof(T))
                {
                    // объект типа
                    object d = Activator.CreateInstance(type);
                    foreach (KeyValuePair<string, object> pair in d_properties)
                    {
                        if (pair.Key.StartsWith(type.Name + "."))
                        {
                            string displayed = pair.Key.Substring(type.Name.Length + 1, pair.Key.Length - type.Name.Length - 1);
                            PropertyInfo pr = type.GetProperty(displayed, BindingFlags.Public | BindingFlags.Instance);
                            if (pr != null && pr.CanWrite)
		                       // назначаем свойство извлекаемому объекту
                               pr.SetValue(d, pair.Value, null);
                        }
                    }
                    toReturn = (T)d;
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Коллекция для включения объектов
        /// </summary>
        private readonly List<Type> consumed = new List<Type>();
        /// <summary>
        /// Словарь со свойствами
        /// </summary>
        private IDictionary<string, object> d_properties = new Dictionary<string, object>();
        /// <summary>
        /// Словарь с атрибутами
        /// </summary>
        private IDictionary<string, List<Attribute>> d_attributes = new Dictionary<string, List<Attribute>>();

        /// <summary>
        /// Дескриптор свойства, хранящегося в таблице свойств
        /// </summary>
        private class DynamicPropertyDescriptor : PropertyDescriptor
        {
            /// <summary>
            /// Владелец свойства
            /// </summary>
            private readonly DynamicObject dynamic_object;
            /// <summary>
            /// Тип свойства
            /// </summary>
            private readonly Type propertyType;

            /// <summary>
            /// Атрибуты свойства из таблицы атрибутов владельца
            /// </summary>
            public override AttributeCollection Attributes
            {
                get
                {
                    AttributeCollection ret = base.Attributes;
                    // Attributes come from the owner's table by name. When the table has none, the
                    // array passed to the constructor is used.
                    List<Attribute> attrs = dynamic_object.GetAttributes(Name);
                    if (attrs != null)
                        ret = new AttributeCollection(attrs.ToArray());
                    return ret;
                }
            }

            /// <summary>
            /// Создание дескриптора свойства
            /// </summary>
            /// <param name="dynamic_object">Владелец свойства</param>
            /// <param name="propertyName">Имя свойства</param>
            /// <param name="propertyType">Тип свойства</param>
            /// <param name="property_attributes">Атрибуты свойства</param>
            public DynamicPropertyDescriptor(DynamicObject dynamic_object, string propertyName, Type propertyType, Attribute[] property_attributes)
                : base(propertyName, property_attributes)
            {
                this.dynamic_object = dynamic_object;
                // The type is fixed from the value's runtime type when the descriptor is made. A
                // later value of another type keeps the old PropertyType until the descriptors are
                // rebuilt.
                this.propertyType = propertyType;
            }

            /// <summary>
            /// Можно ли сбросить значение
            /// </summary>
            public override bool CanResetValue(object component)
            {
                return true;
            }

            /// <summary>
            /// Получить значение свойства
            /// </summary>
            public override object GetValue(object component)
            {
                // The component argument is ignored. A property removed after this descriptor was
                // made throws KeyNotFoundException here.
                return dynamic_object.d_properties[Name];
            }

            /// <summary>
            /// Сброс значения (не выполняется)
            /// </summary>
            public override void ResetValue(object component)
            {
            }

            /// <summary>
            /// Установить значение свойства
            /// </summary>
            public override void SetValue(object component, object value)
            {
                // This writes straight into the table, so no PropertyChanged is raised.
                dynamic_object.d_properties[Name] = value;
            }

            /// <summary>
            /// Нужно ли сохранять значение
            /// </summary>
            public override bool ShouldSerializeValue(object component)
            {
                // Returning false means designers treat the value as unchanged from its default.
                return false;
            }

            /// <summary>
            /// Тип компонента
            /// </summary>
            public override Type ComponentType
            {
                get
                {
                    return typeof(DynamicObject);
                }
            }

            /// <summary>
            /// Только для чтения
            /// </summary>
            public override bool IsReadOnly
            {
                get
                {
                    return false;
                }
            }

            /// <summary>
            /// Тип свойства
            /// </summary>
            public override Type PropertyType
            {
                get
                {
                    return propertyType;
                }
            }
        }
    }
}
