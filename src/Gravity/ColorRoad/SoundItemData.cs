/*
 * Containers for translation keys and translation values, plus an empty LanguageContainer with no
 * members.
 */
using System.Collections.Generic;

namespace Gravity.ColorRoad {
    public class LanguageContainer {

    }

    public class TranslationKeyContainer {
        public List<TranslationKey> Keys;
    }

    public class TranslationValueContainer {
        public List<TranslationValue> Values;
    }
}
