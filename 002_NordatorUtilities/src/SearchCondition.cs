/*
 * Holds an ordered list of search conditions and turns it into the text of a SQL WHERE clause. The
 * list can hold field comparisons, raw text conditions and nested SearchCondition groups. Build
 * walks the list in order and writes each entry's joiner before it; nested groups are built
 * recursively inside parentheses. Contains, Get and Remove search nested groups recursively by
 * field name. GetStringCombinatorialSearch splits a typed phrase into Like conditions that are
 * joined with AND.
 */
using System;
using System.Collections;
using System.Text;
namespace Nordator.Utilities
{
	public class SearchCondition : IEnumerable 
	{
		/// <summary>
		/// Ordered entries of this condition, each a SearchConditionItem or a nested
		/// SearchCondition. The constructor calls Clear, so this is never null once an instance
		/// exists.
		/// </summary>
		ArrayList list;
		/// <summary>
		/// When this group is nested in another, Build writes this joiner before the group's
		/// parentheses. It has no effect on the top-level group.
		/// </summary>
		eSearchByConditionJoiner joiner;

		public eSearchByConditionJoiner Joiner
		{
			get { return joiner; }
			set { joiner = value; }
		}

		/// <summary>
		/// Constructs an object of the class SearchCondition.
		/// </summary>
		///<remarks>
		///  □ Created: 26/06/2017<br/>
		///  □ Modified: 11/01/2018<br/>
		///</remarks>
		public SearchCondition()
		{
			// Clear creates the backing ArrayList, so every other member can use the list without
			// a null check.
			Clear();
		}

		/// <summary>
		/// Adiciona uma condição composta à lista de condições.
		/// </summary>
		/// <param name="fullCondition">Condição composta pelas condições básicas já definidas na lista de modo que essa nova condição faça uma junção lógica com o restante das condições.</param>
		///<remarks>
		///  □ Created: 08/11/2019<br/>
		///  □ Modified: 04/04/2019<br/>
		///</remarks>
		public void Add(SearchCondition fullCondition)
		{
			// A null group, or one with no entries, is ignored, so no empty parentheses reach the
			// built text.
			if ((fullCondition == null) || (fullCondition.list.Count <= 0))
				return;
			if (fullCondition.list.Count == 1)
			{
				// A group with exactly one entry is unwrapped: the entry itself is added and is
				// given the group's joiner. This avoids a redundant pair of parentheses. The entry
				// object is shared, so its own Joiner is overwritten in place.
				if (fullCondition.list[0] is SearchConditionItem)
				{
					SearchConditionItem conditionItem = fullCondition.list[0] as SearchConditionItem;
					conditionItem.Joiner = fullCondition.Joiner;
					list.Add(conditionItem);
				}
				else if (fullCondition.list[0] is SearchCondition)
				{
					SearchCondition condition = fullCondition.list[0] as SearchCondition;
					condition.Joiner = fullCondition.Joiner;
					list.Add(condition);
				}
				else
					list.Add(fullCondition);
			}
			else
				list.Add(fullCondition);
		}

      /// <summary>
      /// Adiciona uma condição composta à lista de condições.
      /// </summary>
      /// <param name="fullCondition">Condição composta pelas condições básicas já definidas na lista de modo que essa nova condição faça uma junção lógica com o restante das condições.</param>
      ///<remarks>
      ///  □ Created: 08/11/2019<br/>
      ///  □ Modified: 04/04/2019<br/>
      ///</remarks>
      public void Add(string fullCondition) {
         // A null string is ignored. Any other text is wrapped as an item whose FullCondition
         // Build writes verbatim, with no quoting or escaping.
         if( fullCondition != null)
            list.Add(new SearchConditionItem(fullCondition));
      }

      public void Add(SearchConditionItem item) {
			list.Add(item);
		}

		/// <summary>
		/// Adiciona uma condição de comparação à lista de condições.
		/// </summary>
		/// <param name="_type">Tipo de Campo que será utilizado na comparação.</param>
		/// <param name="_field">Nome do Campo que será utilizado na comparação.</param>
		/// <param name="_op">Operador que será utilizado na comparação.</param>
		/// <param name="_value">Valor que será comparado com o campo</param>
		///<remarks>
		///  □ Created: 27/06/2017<br/>
		///  □ Modified: 11/01/2018<br/>
		///</remarks>
		public void Add(eSearchFieldType _type, string _field, eSearchByOperator _op, object _value)
		{
			// The item is added with no joiner argument. It therefore carries whatever joiner
			// SearchConditionItem gives by default, and Build writes that joiner before it unless
			// it is the first entry.
			list.Add(new SearchConditionItem(_type, _field, _op, _value));
		}

		/// <summary>
		/// Adiciona uma condição de comparação à lista de condições.
		/// </summary>
		/// <param name="_type">Tipo de Campo que será utilizado na comparação.</param>
		/// <param name="_field">Nome do Campo que será utilizado na comparação.</param>
		/// <param name="_op">Operador que será utilizado na comparação.</param>
		/// <param name="_value">Valor que será comparado com o campo</param>
		/// <param name="_joiner">Operador de junção que é utilizado para juntar com a próxima condição.</param>
		///<remarks>
		///  □ Created: 27/06/2017<br/>
		///  □ Modified: 11/01/2018<br/>
		///</remarks>
		public void Add(eSearchFieldType _type, string _field, eSearchByOperator _op, object _value, eSearchByConditionJoiner _joiner)
		{
			list.Add(new SearchConditionItem(_type, _field, _op, _value, _joiner));
		}

		/// <summary>
		/// Adiciona uma condição de comparação à lista de condições.
		/// </summary>
		/// <param name="_type">Tipo de Campo que será utilizado na comparação.</param>
		/// <param name="_field">Nome do Campo que será utilizado na comparação.</param>
		/// <param name="_op">Operador que será utilizado na comparação.</param>
		/// <param name="_value">Valor que será comparado com o campo</param>
		/// <param name="_defaultOperator">Operador que será utilizado quando o valor for informado como vazio ou NULO</param>
		///<remarks>
		///  □ Created: 27/06/2017<br/>
		///  □ Modified: 11/01/2018<br/>
		///</remarks>
		public void Add(eSearchFieldType _type, string _field, eSearchByOperator _op, object _value, eSearchByOperator _defaultOperator)
		{
			// Build uses _defaultOperator only when the item's Operator is
			// eSearchByOperator.Undefined.
			list.Add(new SearchConditionItem(_type, _field, _op, _value, _defaultOperator));
		}

		public void Append(SearchCondition source)
		{
			// Copies shallowly. Items and groups are added by reference through the Add overloads,
			// so a single-entry group from source is unwrapped here as well. Type checks use exact
			// runtime types, so instances of subclasses are skipped.
			foreach (object obj in source.list)
			{
				if (obj.GetType() == typeof(SearchConditionItem))
					Add((SearchConditionItem)obj);
				else
					if (obj.GetType() == typeof(SearchCondition))
				Add((SearchCondition)obj);
				else
					if (obj.GetType() == typeof(String))
				Add((String)obj);
			}
		}

		/// <summary>
		/// Cria uma string com a composição Where de Sql da SearchCondition presente.
		/// </summary>
		/// <param name="addWhereKeyword">Indica se será colocado o WHERE na condição resultante</param>
      /// <returns>Condição montada</returns>
      /// <remarks>
      ///  □ Created: 26/06/2017<br/>
      ///  □ Modified: 08/01/2019<br/>
      ///</remarks>
      public string Build(bool addWhereKeyword = true) {
			return Build(new CommandBuilder(), addWhereKeyword);
		}

		/// <summary>
		/// Cria uma string com a composição Where de Sql da SearchCondition presente.
		/// </summary>
		/// <param name="cmdBuilder">Classe de construção de comandos e strings de condição a serem executadas.</param>
		/// <param name="addWhereKeyword">Indica se será colocado o WHERE na condição resultante</param>
      /// <returns>Condição montada</returns>
      /// <remarks>
      ///  □ Created: 27/06/2017<br/>
      ///  □ Modified: 16/09/2017<br/>
      ///</remarks>
		public string Build(CommandBuilder cmdBuilder, bool addWhereKeyword = true)
		{
			// An empty condition yields String.Empty, even when addWhereKeyword is true.
			if (list.Count == 0)
				return String.Empty;

			System.Text.StringBuilder command = new System.Text.StringBuilder();
			foreach (object obj in list) {
				if (obj.GetType() == typeof(SearchConditionItem)) {
               SearchConditionItem condition = (SearchConditionItem)obj;
					// An Undefined operator falls back to the item's DefaultOperator. All later
					// branches test this resolved op.
					eSearchByOperator op = condition.Operator == eSearchByOperator.Undefined ? condition.DefaultOperator : condition.Operator;

					// The joiner goes before every entry except the first, so an entry's joiner
					// links it to the previous entry. For example, items A and B with joiner OR
					// produce "A OR B", and A's own joiner is never written.
					if (command.Length > 0)
                  command.Append(" " + EnumDescription.GetDescription(condition.Joiner) + " ");
               // Raw text conditions bypass the operator logic entirely.
               if (condition.FullCondition != null) {
                  command.Append(condition.FullCondition);
               } else
					if ((op == eSearchByOperator.And) || (op == eSearchByOperator.NotAnd))
					{
						command.Append(cmdBuilder.GetBitCompare(condition.Field, op, condition.Value));
					}
					else
						if (op == eSearchByOperator.EqualOrNULL) {
                  // A null or DBNull value turns EqualOrNULL into a plain IS NULL test.
                  if ((condition.Value is DBNull) || (condition.Value == null))
                     command.Append(" (" + condition.Field + " IS NULL)");
                  else {
                     string cmp = cmdBuilder.GetValue(condition.Type, condition.Value, false, false);
                     // The compared value is also used as the ISNULL replacement. A NULL field is
                     // therefore compared against the value itself. For example, F with 5 gives
                     // "ISNULL(F, 5) <op> 5".
                     command.Append(" (ISNULL(" + condition.Field + ", " + cmp + ") " + cmdBuilder.GetOperator(op, condition.Value) + " " + cmp + ") ");
                  }
					} else 
					if (op == eSearchByOperator.DifferentOrNULL) {
                  if ((condition.Value is DBNull) || (condition.Value == null))
                     command.Append(" (" + condition.Field + " IS NULL)");
                  else {
                     string cmp = cmdBuilder.GetValue(condition.Type, condition.Value, false, false);
                     // The type's default value is found from the runtime type of Value and
                     // formatted the same way as the compared value.
                     object def = NorleRen.GetDefaultValue(condition.Value.GetType());
                     string defValue = cmdBuilder.GetValue(condition.Type, def, false, false);
                     // If the value differs from the default, NULL fields are replaced by the
                     // default. For example, an int 5 gives "ISNULL(F, 0) <op> 5". If the value
                     // equals the default (0), that replacement would make NULL compare like 0,
                     // and a null default (a string's) would make NULL never differ, so an
                     // explicit "OR (F IS NULL)" is written instead.
                     if (def != null && cmp != defValue)
                        command.Append(" (ISNULL(" + condition.Field + ", " + defValue + ") " + cmdBuilder.GetOperator(op, condition.Value) + " " + cmp + ") ");
                     else
                        command.Append(" ((" + condition.Field + " " + cmdBuilder.GetOperator(op, condition.Value) + " " + cmp + ") OR (" + condition.Field + " IS NULL)) ");
                  }
               } else
					{
						// Only the Like, NotLike and TextLike operators ask GetValue to apply
						// wildcard formatting.
						bool useWildCard = (op == eSearchByOperator.Like) || (op == eSearchByOperator.NotLike) || (op == eSearchByOperator.TextLike);
						command.Append(" (");
						command.Append(condition.Field);
						command.Append(cmdBuilder.GetOperator(op, condition.Value));
						// In and NotIn ask GetValue to force parentheses around the value.
						bool forceUseParenthesis = ((op == eSearchByOperator.In) || (op == eSearchByOperator.NotIn));
						command.Append(cmdBuilder.GetValue(condition.Type, condition.Value, useWildCard, forceUseParenthesis));
						command.Append(") ");
					}
				} else
					if (obj.GetType() == typeof(SearchCondition)) {
					SearchCondition conditionGroup = (SearchCondition)obj;
					// Nested groups follow the same joiner rule as items and use the group's own
					// Joiner.
					if (command.Length > 0)
                  command.Append(" " + EnumDescription.GetDescription(conditionGroup.Joiner) + " ");
					command.Append(" (");
					// Inner groups are built without WHERE, using the same CommandBuilder.
					command.Append(conditionGroup.Build(cmdBuilder, false));
					command.Append(") ");
				}
			}
			// The WHERE keyword is added last, so it is prefixed once to the whole clause.
			if (addWhereKeyword)
				command.Insert(0, " WHERE ");

			return command.ToString();
		}

		/// <summary>
		/// Retorna a quantidade de itens da condição de busca.
		/// </summary>
		public int Count
		{
			get
			{
				// This guards against a null list, although the constructor always creates one.
				if (list != null)
					return list.Count;
				else
					return 0;
			}
		}
		/// <summary>
		/// Limpa todas as condições de pesquisa definidas anteriormente em uma linha de condição.
		/// </summary>
		public void Clear()
		{
			if (list != null)
				list.Clear();
			// The old list is emptied before being replaced. Code that still holds a reference to
			// it, such as a running enumerator, sees it as empty.
			list = new ArrayList();
		}

		/// <summary>
		/// Retorna se o campo informado existe na condição de pesquisa.
		/// </summary>
		/// <param name="field">Nome do campo a ser procurado.</param>
		/// <returns>Retorna se o campo informado existe na condição de pesquisa.</returns>
      /// <remarks>
      ///  □ Created: 14/08/2017<br/>
      ///  □ Modified: 27/04/2019<br/>
      ///</remarks>
      public bool Contains(string field) {
			return Contains(this, field);
		}
		/// <summary>
		/// Retorna se a condição informada contém um campo específico.
		/// </summary>
		/// <param name="searchCond">Condição de busca a ser verificada.</param>
		/// <param name="field">Campo a ser procurado.</param>
		/// <returns>Returna se o campo informado existe na condição de pesquisa informada.</returns>
      /// <remarks>
      ///  □ Created: 23/07/2013<br/>
      ///  □ Modified: 27/04/2019<br/>
      ///</remarks>
      public static bool Contains(SearchCondition searchCond, String field) {
			foreach (object obj in searchCond.list)
			{
				if (obj is SearchConditionItem) {
					// Items are matched by exact, case-sensitive string equality. Raw strings
					// further down use a case-insensitive compare.
					if (((SearchConditionItem)obj).Field == field)
						return true;
				} else if (obj is SearchCondition) {
					// The search recurses into nested groups and returns on the first match found
					// at any depth.
					if (Contains((SearchCondition)obj, field))
						return true;
				} else
					if (obj is String) {
               if (string.Compare((String)obj, field, true) == 0)
                  return true;
            }
			}
			return false;
		}

		/// <summary>
		/// Retorna uma lista com todos os itens de pesquisa que contém o campo informado como parâmetro.
		/// </summary>
		/// <param name="field">Nome do campo a ser procurado.</param>
		/// <returns>Retorna uma lista com todos os itens de pesquisa que contém o campo informado como parâmetro.</returns>
		public ArrayList Get(string field)
		{
			return Get(this, field);
		}
		/// <summary>
		/// Retorna uma lista com todos os itens de pesquisa que contém o campo informado como parâmetro.
		/// </summary>
		/// <param name="searchCond">Condição de busca a ser verificada.</param>
		/// <param name="field">Campo a ser procurado.</param>
		/// <returns>Retorna uma lista com todos os itens de pesquisa que contém o campo informado como parâmetro.</returns>
		public static ArrayList Get(SearchCondition searchCond, String field)
		{
			ArrayList values = new ArrayList();
			foreach (object obj in searchCond.list)
			{
				if (obj is SearchConditionItem)
				{
					// Returns the items' Values, not the item objects.
					if (((SearchConditionItem)obj).Field == field)
						values.Add(((SearchConditionItem)obj).Value);
				}
				else if (obj is SearchCondition)
				{
					// The group is descended into only when it contains the field, and its matches
					// are appended in list order.
					if (Contains((SearchCondition)obj, field))
						values.AddRange(Get((SearchCondition)obj, field));
				}
            else if (obj is String) {
               if (string.Compare((String)obj, field, true) == 0)
                  values.Add((String)obj);
            }
			}
			return values;
		}

		/// <summary>
		/// Remove todos os itens de pesquisa que contenham o campo informado como parâmetro.
		/// </summary>
		/// <param name="field">Nome do campo a ser removido.</param>
		public void Remove(string field)
		{
			Remove(this, field);
		}
		/// <summary>
		/// Remove todos os itens de pesquisa que contenham o campo informado como parâmetro.
		/// </summary>
		/// <param name="searchCond">Condição de busca que será editada removendo um campo de condição.</param>
		/// <param name="field">Nome do campo a ser removido.</param>
      /// <remarks>
      ///  □ Created: 23/07/2013<br/>
      ///  □ Modified: 27/04/2019<br/>
      ///</remarks>
      public static void Remove(SearchCondition searchCond, String field) {
			// Iterates backwards so that RemoveAt does not shift entries that have not yet been
			// visited.
			for (int i = searchCond.list.Count - 1; i >= 0; i--)
			{
				object obj = searchCond.list[i];
				if (obj is SearchConditionItem) {
					if (((SearchConditionItem)obj).Field == field)
						searchCond.list.RemoveAt(i);
				} else if (obj is SearchCondition) {
					// Nested groups are pruned in place; one left empty is removed too, so no empty
					// parentheses reach the built text.
					Remove((SearchCondition)obj, field);
					if (((SearchCondition)obj).Count == 0)
						searchCond.list.RemoveAt(i);
				} else
					if (obj is String) {
               if (string.Compare((String)obj, field, true) == 0)
                  searchCond.list.RemoveAt(i);
            }
			}
		}

		/// <summary>
		/// Retorna o item informado na linha de condição de pesquisa.
		/// Este campo pode ser tanto um item de pesquisa (SearchConditionItem) ou uma condição composta (SeachCondition).
		/// </summary>
		/// <param name="index">Índice do item que se deseja obter.</param>
		/// <returns>Retorna o item informado na linha de condição de pesquisa.</returns>
		public object this[int index]
		{
			get
			{
				return list[index];
			}
			set
			{
				// The setter accepts any object. Build writes only entries whose exact type is
				// SearchConditionItem or SearchCondition.
				list[index] = value;
			}
		}

		/// <summary>
		/// Copia o conteúdo da searchCondition informada para esta condição.
		/// </summary>
		/// <param name="source">Searchcondition que será utilizada como fonte de informações.</param>
		public void CopyFrom(SearchCondition source)
		{
			// Clear runs first, so the old entries are dropped and the copy has only the source's
			// entries, shared by reference.
			Clear();
			Append(source);
		}

		public System.Collections.IEnumerator GetEnumerator()
		{
			// This is the ArrayList enumerator, which throws if the list is changed while
			// enumeration is in progress.
			return list.GetEnumerator();
		}
      /// <summary>
      /// Cria uma string com a composição Where de Sql da SearchCondition com pesquisa em vários campos, caso seja informado.
      /// </summary>
      /// <param name="fieldName">Nome do campo a ser pesquisado.</param>
      /// <param name="searchString">String a ser pesquisada da SearchCondition.</param>
      /// <returns>Retorna condição Where de Sql no formato da SearchCondition com pesquisa em vários campos, caso seja informado.</returns>
      ///<remarks>
      ///  □ Created: 01/04/2016<br/>
      ///  □ Modified: 01/04/2016<br/>
      ///</remarks>
      public static SearchCondition GetStringCombinatorialSearch(string fieldName, string searchString) {
         SearchCondition searchCondition = new SearchCondition();
         // A null phrase yields a single Like condition with a null value.
         if (searchString == null)
            searchCondition.Add(eSearchFieldType.String, fieldName, eSearchByOperator.Like, null);
         else {
            // Splits on single spaces. For example, "  red  car " trims to "red  car" and splits
            // to ["red", "", "car"]. The blank entry is skipped, which gives "%red%" AND "%car%".
            // An empty or all-blank phrase produces an empty group, which Build renders as
            // String.Empty.
            string[] separatedValues = searchString.Trim().Split(' ');
            foreach (string value in separatedValues)
               if (value.Trim().Length > 0)
                  searchCondition.Add(eSearchFieldType.String, fieldName, eSearchByOperator.Like, "%" + value.Trim() + "%", eSearchByConditionJoiner.AND);
         }
         // The AND joiner applies when the returned group is nested in another condition.
         searchCondition.Joiner = eSearchByConditionJoiner.AND;
         return searchCondition;
      }
   }
}
