// Script of the internal marks page (internalmarks.aspx, a compiled page: ASP/academics_internalmarks_aspx.cs).
// The grid tblMarks: row 0 the maximum marks, row 1 a cell per subject (short form, then T or L), a row per
// student (roll number first), and the Save row.

function _onBodyLoad() {
    _fillExamTypes();
}

function _onDropDownChange() {
    $('#divload').html('');
    ResizeIFrame();
}

// The exams of the chosen course and semester.
function _fillExamTypes() {
    if (getCourseId() == '-1' || getSemesterId() == '-1') {
        $('#spnExam').html('');
        return;
    }
    var res = Academics_internalmarks.getExamNames(getCourseId(), getSemesterId());
    $('#spnExam').html(res.error == null ? res.value : res.error.Message);
}

function _onShowClick() {
    if (getCourseId() == '-1' || getBranchId() == '-1' || getSemesterId() == '-1' || getSectionId() == '-1') {
        alert('Select the course, branch, semester and section');
        return;
    }
    if ($('#ddlExam').val() == null || $('#ddlExam').val() == '0') {
        alert('Select the exam');
        return;
    }
    var res = Academics_internalmarks.ShowInternalMarks(getCourseId(), getBranchId(), getSemesterId(), getSectionId(), $('#ddlExam').val(), true);
    $('#divload').html(res.error == null ? res.value : res.error.Message);
    ResizeIFrame();
}

// The lab marks are entered only with "Including lab" checked.
function _onClickCheckBox(chk) {
    var tbl = document.getElementById('tblMarks');
    for (var r = 2; r < tbl.rows.length - 1; r++) {
        $(tbl.rows[r]).find('input:text').each(function () {
            if (_columnType(this) == 'L' && (chk.checked || this.value == '')) this.disabled = !chk.checked;
        });
    }
}

// T (theory) or L (lab): the hidden span of the input's column head.
function _columnType(input) {
    var cell = $(input).closest('td')[0];
    return $(document.getElementById('tblMarks').rows[1].cells[cell.cellIndex]).find('span').eq(1).text();
}

// Empty, 'A' (absent) or a number up to the column's maximum marks.
function _isValidMark(input) {
    var mark = $.trim(input.value).toUpperCase();
    var max = parseFloat($(_columnType(input) == 'L' ? '#spnLab' : '#spnTheory').text());
    return mark == '' || mark == 'A' || (/^\d+(\.\d+)?$/.test(mark) && parseFloat(mark) <= max);
}

function _onTBFocus(e) {
    e.target.select();
}

function _onTBlur(e) {
    if (!_isValidMark(e.target)) {
        alert("Enter marks up to the maximum marks, or 'A' for absent");
        e.target.value = '';
    }
}

function _onSaveClick() {
    var tbl = document.getElementById('tblMarks');
    var head = tbl.rows[1].cells;
    var columns = '', rolls = '', marks = '';
    for (var i = 2; i < head.length; i++) columns += $(head[i]).find('span').eq(0).text() + '|';
    for (var r = 2; r < tbl.rows.length - 1; r++) {
        var row = tbl.rows[r];
        rolls += $.trim($(row.cells[0]).text()) + '|';
        var inputs = $(row).find('input:text');
        for (var j = 0; j < inputs.length; j++) {
            if (!_isValidMark(inputs[j])) {
                alert("Enter marks up to the maximum marks, or 'A' for absent");
                inputs[j].focus();
                return;
            }
            var mark = $.trim(inputs[j].value).toUpperCase();
            marks += (mark == '' ? '-1' : mark == 'A' ? '250' : mark) + ',';
        }
        marks += '|';
    }
    var res = Academics_internalmarks.SaveMarks($('#spnTable').text(), $('#ddlExam').val(), columns, rolls, marks);
    if (res.error != null) { alert(res.error.Message); return; }
    if (res.value != '') { alert(res.value); return; }
    alert('Marks saved');
    _onShowClick();
}
